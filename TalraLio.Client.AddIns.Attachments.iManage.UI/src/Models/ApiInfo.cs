/*
 * Nested models for the API info response: ApiInfo holds Data, which holds a list of versions,
 * each with a name.
 */
using System.Collections.Generic;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Models
{
    public class ApiInfo
    {
        public ApiInfoData Data { get; set; }
    }

    public class ApiInfoData
    {
        public List<ApiInfoVersion> Versions { get; set; }
    }

    public class ApiInfoVersion
    {
        public string Name { get; set; }
    }
}
