/*
 * Declares the item operations an admin implementation offers: adding, reading by id or type,
 * listing all, updating, deleting and counting pictures.
 */
using System.Collections.Generic;
using System.Web;

namespace Selriren.Models
{
    public interface IAdmin
    {
        void addItem(Item obj);
        int totalPictures();
        Item getItem(int id);
        List<Item> getItems(int type);
        void update(Item obj);
        void delete(int id);
        List<Item> getAllItems();
    }
}
