/*
 * Binds a JSON object whose capitalized "AtmsBranches" key holds the list of AtmBranchDto entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Jalleria.Dto
{
    public class AtmBranchesWrapper
    {
        [JsonProperty("AtmsBranches")]
        public List<AtmBranchDto> AtmsBranches { get; set; }
    }
}
