/*
 * Plain data holder for a user's name, id, role, session, class and image.
 */
namespace learnmgmt.Models
{
    class User
    {
        public string Name { get; set; }

        public int id { get; set; }

        public string role { get; set; }
        public string session { get; set; }
        public string @class { get; set; }
        public string Image { get; set; }
    }
}
