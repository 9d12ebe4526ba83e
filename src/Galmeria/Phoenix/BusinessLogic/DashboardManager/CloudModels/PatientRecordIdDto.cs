/*
 * Identifies a patient record by an integer id plus exactly one of two sources: an array of
 * aliases or a fitting-software database id. The constructor enforces this rule and the alias
 * count before it assigns anything, and the get-only properties keep the values fixed afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels
{
    public class PatientRecordIdDto
    {
        public PatientRecordIdDto(string[] noahMobileAliases, string patientFittingSoftwareDatabaseId, int patientRecordId)
        {
            // Throws when both sources are given or both are null. For example, null aliases with
            // database id "x" passes, while both null fails.
            if (noahMobileAliases != null && patientFittingSoftwareDatabaseId != null ||
                noahMobileAliases == null && patientFittingSoftwareDatabaseId == null)
            {
                throw new ArgumentException($"Exactly one of {nameof(noahMobileAliases)} and {nameof(patientFittingSoftwareDatabaseId)} should be set.");
            }

            if (noahMobileAliases != null)
            {
                // Applies only when aliases are the chosen source: an empty array throws, and so
                // does one with four entries. Null entries inside the array are not checked.
                if (noahMobileAliases.Length < 1 ||
                    noahMobileAliases.Length > 3)
                {
                    throw new ArgumentException("Between one and three aliases must be provided", nameof(noahMobileAliases));
                }
            }

            NoahMobileAliases = noahMobileAliases;
            PatientFittingSoftwareDatabaseId = patientFittingSoftwareDatabaseId;
            PatientRecordId = patientRecordId;
        }

        [Required]
        public int PatientRecordId { get; }

        public string[] NoahMobileAliases { get; }

        public string PatientFittingSoftwareDatabaseId { get; }
    }
}
