/*
 * Holds a person's first and last name as two settable strings, which the constructor assigns
 * unchanged; InvitePatientRequest uses it as the patient's name.
 */
namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.DTOs
{
    public class PersonNameDto
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public PersonNameDto(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }
    }
}
