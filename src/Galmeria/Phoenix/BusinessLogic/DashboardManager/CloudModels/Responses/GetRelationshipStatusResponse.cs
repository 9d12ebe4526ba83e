/*
 * Reports a relationship status together with a fitting-software linking code. Newtonsoft.Json
 * builds it through the marked parameterless constructor and then fills the settable properties.
 */
using Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.DTOs;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.Responses
{
    public class GetRelationshipStatusResponse
    {
        //for serialization
        [JsonConstructor]
        public GetRelationshipStatusResponse()
        {

        }
        public GetRelationshipStatusResponse(RelationshipStatusDto relationshipStatus, LinkingCodeFSWDto linkingCode)
        {
            RelationshipStatus = relationshipStatus;
            LinkingCode = linkingCode;
        }
        /// <summary>
        /// Serialized as the member name, for example "Invited", rather than its numeric value 1.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public RelationshipStatusDto RelationshipStatus { get; set; }
        public LinkingCodeFSWDto LinkingCode { get; set; }
    }
}
