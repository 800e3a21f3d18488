/*
 * Declares saving feedback and looking up items by id, by type or up to a price.
 */
using System.Collections.Generic;
using System.Web;
namespace Selriren.Models
{
    public interface IUser
    {
         void addComment(FeedBack obj);
         List<Item> getItems(int type);
        Item getItem(int id);
        List<Item> getPrice(int price);
      
    }
}
