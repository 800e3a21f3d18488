/*
 * Reads and writes shop data through its own database context: feedback and users are saved at
 * once, items are filtered by type, and user lookups give null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Selriren.Models
{
    public class Home :IHome
    {
        private ShoppingSiteEntities2 db = new ShoppingSiteEntities2();

        public void addComment(FeedBack obj)
        {
            db.FeedBacks.Add(obj);
            db.SaveChanges();

        }
        public List<Item> getItems(int type) {
            try
            {
                // Returns an empty list when no item has this type, and null only when the query
                // fails.
                return db.Items.Where(x => x.Type == type).Select(x => x).ToList();
            }
            catch {
                return null;
            }
        }

        public User AddUser(User obj)
        {
            db.Users.Add(obj);
            db.SaveChanges();
            // Returns the first stored user with obj's UserName.
            return db.Users.First(x => x.UserName == obj.UserName);
        
        }
        public User checkAlreadyExist(User u)
        {

            try
            {
                // First throws when no user shares the email or user name, and the catch turns
                // that into null.
                return db.Users.First(x => x.Email == u.Email || x.UserName == u.UserName);
            }
            catch
            {
                return null;
            }
        }

        public User userExist(User u)
         {
             
            try
            {
                User obj = db.Users.First(x => x.Name.Equals(u.Name) && x.Password.Equals(u.Password));
                return obj;
            }
            catch {
                return null;
            }


         }
    }
}
