using System;
using System.Linq;
using System.Data.Common;
using Npgsql;
using System.Data.SqlClient;
using NpgsqlTypes;

namespace iRepoLinkTool
{
    #region Import Json Data(from iRepoLinkTool)
    public class ImportJsonData
    {
        /// <summary>Tool Version</summary>
        public String toolversion { get; set; }

        /// <summary>Api Version</summary>
        public String apiversion { get; set; }

        public DatabaseItem database { get; set; }

        public ImportItem data { get; set; }

    }

    /// <summary>database</summary>
    public class DatabaseItem
    {
        /// <summary>hostname</summary>
        public String host { get; set; }

        /// <summary>databasename</summary>
        public String database { get; set; }

        /// <summary>port number</summary>
        public int port { get; set; }

        /// <summary>user name</summary>
        public String userid { get; set; }
    }

    /// <summary>data</summary>
    public class ImportItem
    {
        public MappingIndexItem mappingIndex { get; set; }

        public MappingItem[] mapping { get; set; }

        public ExtractionConditionItem[] extractionCondition { get; set; }

        public AdditionalElementItem[] additionalElement { get; set; }
    }

    /// <summary>Mapping Index of records</summary>
    public class MappingIndexItem
    {
        /// <summary>Mapping Id</summary>
        public long mappingId { get; set; }

        /// <summary>Input Datasource Id</summary>
        public long inputDatasourceId { get; set; }

        /// <summary>Output Datasource Id</summary>
        public long outputDatasourceId { get; set; }

        /// <summary>Mapping Code</summary>
        public String mappingCode { get; set; }

        /// <summary>Mapping Name</summary>
        public String mappingName { get; set; }

        /// <summary>Lock Status</summary>
        public int lockStatus { get; set; }

        /// <summary>Mapping Type Id</summary>
        public long mappingTypeId { get; set; }
    }

    /// <summary>Item Pairs of records</summary>
    public class MappingItem
    {
        /// <summary>Mapping Id</summary>
        public long mappingId { get; set; }

        /// <summary>Serial</summary>
        public int seq { get; set; }

        /// <summary>Input Item 1</summary>
        public string inputKey1 { get; set; }
        /// <summary>Input Item 2</summary>
        public string inputKey2 { get; set; }
        /// <summary>Input Item 3</summary>
        public string inputKey3 { get; set; }
        /// <summary>Input Item 4</summary>
        public string inputKey4 { get; set; }
        /// <summary>Input Item 5</summary>
        public string inputKey5 { get; set; }
        /// <summary>Input Item 6</summary>
        public string inputKey6 { get; set; }
        /// <summary>Input Item 7</summary>
        public string inputKey7 { get; set; }
        /// <summary>Input Item 8</summary>
        public string inputKey8 { get; set; }
        /// <summary>Input Item 9</summary>
        public string inputKey9 { get; set; }
        /// <summary>Input Item 10</summary>
        public string inputKey10 { get; set; }

        /// <summary>Output Item 1</summary>
        public string outputKey1 { get; set; }
        /// <summary>Output Item 2</summary>
        public string outputKey2 { get; set; }
        /// <summary>Output Item 3</summary>
        public string outputKey3 { get; set; }
        /// <summary>Output Item 4</summary>
        public string outputKey4 { get; set; }
        /// <summary>Output Item 5</summary>
        public string outputKey5 { get; set; }
        /// <summary>Output Item 6</summary>
        public string outputKey6 { get; set; }
        /// <summary>Output Item 7</summary>
        public string outputKey7 { get; set; }
        /// <summary>Output Item 8</summary>
        public string outputKey8 { get; set; }
        /// <summary>Output Item 9</summary>
        public string outputKey9 { get; set; }
        /// <summary>Output Item 10</summary>
        public string outputKey10 { get; set; }
    }

    /// <summary>ExtractionCondition of records</summary>
    public class ExtractionConditionItem
    {
        /// <summary>Mapping Id</summary>
        public long mappingId { get; set; }

        /// <summary>Serial</summary>
        public int seq { get; set; }

        /// <summary>Retrieval conditions Item is the key 1</summary>
        public string key1 { get; set; }
        /// <summary>Retrieval conditions Item is the key 2</summary>
        public string key2 { get; set; }
        /// <summary>Retrieval conditions Item is the key 3</summary>
        public string key3 { get; set; }
        /// <summary>Retrieval conditions Item is the key 4</summary>
        public string key4 { get; set; }
        /// <summary>Retrieval conditions Item is the key 5</summary>
        public string key5 { get; set; }
        /// <summary>Retrieval conditions Item is the key 6</summary>
        public string key6 { get; set; }
        /// <summary>Retrieval conditions Item is the key 7</summary>
        public string key7 { get; set; }
        /// <summary>Retrieval conditions Item is the key 8</summary>
        public string key8 { get; set; }
        /// <summary>Retrieval conditions Item is the key 9</summary>
        public string key9 { get; set; }
        /// <summary>Retrieval conditions Item is the key 10</summary>
        public string key10 { get; set; }

        /// <summary>DataType of the record</summary>
        public Nullable<int> dataType { get; set; }
        /// <summary>Comparison conditions</summary>
        public Nullable<int> compareOperators { get; set; }
        /// <summary>Comparative Values</summary>
        public String comparetiveValue{ get; set; }

        /// <summary>APIParameter ordinal</summary>
        public Nullable<int> apiParameterSeq { get; set; }
        /// <summary>Syntheticcondition</summary>
        public Nullable<int> combinedConditions { get; set; }
    }

    /// <summary>AdditionalElement of records</summary>
    public class AdditionalElementItem
    {
        /// <summary>Mapping Id</summary>
        public long mappingId { get; set; }

        /// <summary>Serial</summary>
        public int seq { get; set; }

        /// <summary>Element Type</summary>
        public int elementType { get; set; }

        /// <summary>Additional Element Item 1</summary>
        public string key1 { get; set; }
        /// <summary>Additional Element Item 2</summary>
        public string key2 { get; set; }
        /// <summary>Additional Element Item 3</summary>
        public string key3 { get; set; }
        /// <summary>Additional Element Item 4</summary>
        public string key4 { get; set; }
        /// <summary>Additional Element Item 5</summary>
        public string key5 { get; set; }
    }
    #endregion

}
