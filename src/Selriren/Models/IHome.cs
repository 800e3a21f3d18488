/*
 * Declares the operations for saving feedback, listing items by type, and registering and finding
 * users.
 */
using System.Collections.Generic;

namespace Selriren.Models
{
    public interface IHome
    {
        void addComment(FeedBack obj);
       User userExist(User u);
        
        List<Item> getItems(int type);

        User AddUser(User obj);
        User checkAlreadyExist(User u);
    }
}
