/*
 * Pairs a patient record identifier with the patient's name as one request body. Both properties
 * carry Required, so data-annotation validation rejects the request when either is null. The
 * constructor assigns both without checking them.
 */
using System.ComponentModel.DataAnnotations;
using Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.DTOs;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels
{
    public class InvitePatientRequest
    {
        public InvitePatientRequest(PatientRecordIdDto patientRecordId, PersonNameDto patientName)
        {
            PatientRecordId = patientRecordId;
            PatientName = patientName;
        }

        [Required]
        public PatientRecordIdDto PatientRecordId { get; set; }
        [Required]
        public PersonNameDto PatientName { get; set; }
    }
}
