/*
 * Lists the four relationship states that GetRelationshipStatusResponse reports.
 */
namespace Galmeria.Phoenix.BusinessLogic.DashboardManager.CloudModels.DTOs
{
    public enum RelationshipStatusDto
    {
        Linked,
        Invited,
        Expired,
        NotInvited
    }
}
