using System.Collections.Generic;
using System.Web;
namespace Selriren.Models
{
    public interface IUser
    {
         void addComment(FeedBack obj);
         List<Item> getItem2(int id);
        Item getItem(int id);
        List<Item> getPrice(int price);
      
    }
}
