/*
 * Declares validation rules for user fields: Password is required and at most 5 characters,
 * UserName is required with its own message and label, and Email is typed as an email address.
 */
namespace Selriren.Models
{
    using System.ComponentModel.DataAnnotations;

    public class UserMetadata
    {
        public int Id { get; set; }
        public string Name { get; set; }
        [StringLength(5)]
        [Required]    
        public string Password { get; set; }
        public int status { get; set; }
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        public string Address { get; set; }
        [Display(Name="User Name")]
        [Required(ErrorMessage="This must be a User Name")]
        public string UserName { get; set; }
    }
}
