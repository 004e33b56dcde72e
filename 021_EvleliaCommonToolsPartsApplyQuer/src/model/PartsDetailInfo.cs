/*
 * Json.NET maps the detail reply's snake_case keys onto these properties by their JsonProperty
 * names, so property names need not match the keys; MainWindow deserializes the reply into this
 * type and passes it to InfoDetails.
 */
using Newtonsoft.Json;

namespace Evlelia.CommonTools.PartsApplyQuery.model
{
    /// <summary>
    /// 配件服务请求详情，由queryRmaDetailByLineIdWithTransportInfo返回的JSON读入
    /// </summary>
    public class PartsDetailInfo
    {
        [JsonProperty("line_id")]
        public string Id { get; set; }

        [JsonProperty("rma_no")]
        public string RmaNo { get; set; }

        [JsonProperty("require_type")]
        public string RequireType { get; set; }

        /// <summary>
        /// Reads status_desc, the key the list shows as StatuStr2, not the raw status.
        /// </summary>
        [JsonProperty("status_desc")]
        public string ApplyStatus { get; set; }

        [JsonProperty("material_num")]
        public string MaterialNum { get; set; }

        [JsonProperty("material_desc")]
        public string MaterialDesc { get; set; }

        [JsonProperty("device_serial")]
        public string DeviceSerialNum { get; set; }

        /// <summary>
        /// Kept as a string, so the time is shown as sent, without parsing.
        /// </summary>
        [JsonProperty("apply_time")]
        public string AppleTime { get; set; }

        [JsonProperty("service_level")]
        public string ServiceLevel { get; set; }

        [JsonProperty("service_type")]
        public string ServiceType { get; set; }

        [JsonProperty("apply_person")]
        public string ApplyPersion { get; set; }

        [JsonProperty("receive_person")]
        public string RecivePersion { get; set; }

        [JsonProperty("end_customer")]
        public string EndCustomer { get; set; }
    }
}
