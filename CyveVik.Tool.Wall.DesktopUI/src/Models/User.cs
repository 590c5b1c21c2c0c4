using System;

namespace CyveVik.Tool.Wall.DesktopUI.Models
{
    /// <summary>
    /// The signed-in user, with the company and university of the licence held, if any.
    /// </summary>
    internal class User
    {
        public User(string? userName, Guid userId, Guid? companyId, Guid? universityId)
        {
            UserName = userName;
            UserId = userId;
            CompanyId = companyId;
            UniversityId = universityId;
        }

        public string? UserName { get; }
        public Guid UserId { get; }
        public Guid? CompanyId { get; }
        public Guid? UniversityId { get; }
    }
}
