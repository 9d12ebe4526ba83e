using System;
using System.ServiceModel;
using Galmeria.Phoenix.BusinessLogic.CloudServices;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.Models;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager
{
    [ServiceContract]
    public interface IDashboardManager
    {
        /// <summary>
        /// Invites the user to use the cloud services using an SMS.
        /// </summary>
        /// <param name="officeClientIdSerialized">CallerId serialized</param>
        /// <param name="jsonWebToken">JWT from FittingS used for cloud authentication</param>
        /// <param name="phoneNumber">The phone number on which the user will receive the SMS message</param>
        /// <param name="oemName">The OEM name</param>
        [OperationContract(IsOneWay = true)]
        void InviteUser(string officeClientIdSerialized, string jsonWebToken, PhoneNumber phoneNumber, string oemName);

        /// <summary>
        /// Gets the status of a pairing invitation
        /// </summary>
        /// <param name="hcpId">HCPId as it is known in PhoenixMSFT</param>
        /// <param name="patientId">Patient record id</param>
        /// <returns>Status of invitation</returns>
        [OperationContract, SkipQueue]
        CloudApiCallResult<GetInvitationStatusResult> GetInvitationStatus(string hcpId, int patientId);

        [OperationContract, SkipQueue]
        Uri GetDashboardUrl(string officeClientIdSerialized, string hcpToken);

        /// <summary>
        /// One-way despite its name; nothing is returned, so the status cannot come back as a
        /// return value.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetRelationshipStatus(string officeClientIdSerialized, string jsonWebToken);
    }
}
