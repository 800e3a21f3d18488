/*
 * Serves item lookups and saves feedback through its own database context; the list queries return
 * null on failure, while getItem lets its error through.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
namespace Selriren.Models
{
    public class UserClass : IUser
    {
        private ShoppingSiteEntities2 db = new ShoppingSiteEntities2();

        public void addComment(FeedBack obj)
        {
            db.FeedBacks.Add(obj);
            db.SaveChanges();

        }

        public Item getItem(int id)
        {
            // First throws when no item has this id, and nothing here catches it.
            return db.Items.First(x => x.Id == id);
        
        }
         public List<Item> getItems(int type) {
            try
            {
                return db.Items.Where(x => x.Type == type).Select(x => x).ToList();
            }
            catch
            {
                return null;
            }
        }
         public List<Item> getPrice(int price)
         {
             try
             {

                 List<Item> itemS = new List<Item>();
                 // Keeps items priced at or below the limit: with 100, items at 50 and 100 pass
                 // but one at 150 does not.
                 IQueryable<Item> items = db.Items.Where(x => x.Price <= price).Select(x => x);
                 foreach (Item it in items)
                 {
                     itemS.Add(it);
                 }

                 return itemS;
             }
             catch
             {
                 return null;
             }
         }

       

       
    }
}
