/*
 * User entity held in the Users set; registration and login look users up by Email, by UserName,
 * or by Name with Password.
 */
namespace Selriren.Models
{
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(User))]
    public partial class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int status { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string UserName { get; set; }
    }
}
