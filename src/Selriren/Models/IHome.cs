using System.Collections.Generic;

namespace Selriren.Models
{
    public interface IHome
    {
        void addComment(FeedBack obj);
       User userExist(User u);
        
        List<Item> getItem(int id);

        User AddUser(User obj);
        User checkAlreadyExist(User u);
    }
}
