namespace BelleNix.Entities.Customers
{
    /// <summary>
    /// A member of a team. Status 1 is active; 2 and 3 are inactive.
    /// </summary>
    public class UserTeam
    {
        public int Id { get; set; }
        public int? UserId { get; set; }
        public int? TeamId { get; set; }
        public int Status { get; set; }
        public string Email { get; set; }
        public User User { get; set; }
    }
}
