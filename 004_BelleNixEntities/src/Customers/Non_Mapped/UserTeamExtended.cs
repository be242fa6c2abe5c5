namespace BelleNix.Entities.Customers.Non_Mapped
{
    /// <summary>
    /// A team member with the name of its user.
    /// </summary>
    public class UserTeamExtended : UserTeam
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
