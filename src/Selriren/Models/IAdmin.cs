using System.Collections.Generic;
using System.Web;

namespace Selriren.Models
{
    public interface IAdmin
    {
        void addItem(Item obj);
        int totalPictures();
        Item getItem(int id);
        List<Item> getItem1(int id);
        void update(Item obj);
        void delete(int id);
        List<Item> getAllItems();
    }
}
