/*
 * Binds the JSON object whose "actions" array holds the promotion entries as ActionDto items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Jalleria.Dto
{
    public class ActionWrapper
    {
        [JsonProperty("actions")]
        public List<ActionDto> Actions { get; set; }
    }
}
