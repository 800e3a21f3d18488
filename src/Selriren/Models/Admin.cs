/*
 * Implements IAdmin item storage on Entity Framework through one ShoppingSiteEntities2 context
 * held for the life of the Admin object. Reads query Items by id or by type, and add, update and
 * delete save their changes at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace Selriren.Models
{
    public class Admin : IAdmin
    {
        /// <summary>
        /// Shared by all methods, so the entities loaded by update and delete are tracked and saved
        /// by this same context.
        /// </summary>
        private ShoppingSiteEntities2 db = new ShoppingSiteEntities2() ;
        public void addItem(Item obj)
        {
            Console.WriteLine(obj.Name);
            Console.WriteLine(obj.Type);
            Console.WriteLine(obj.Picture);
            Console.WriteLine(obj.Price);
            db.Items.Add(obj);
            db.SaveChanges();
        }
        public List<Item> getItems(int type)
        {
            List<Item> a1;
            try
            {
                var aq = from x in db.Items
                         where x.Type == type
                         select x;
                // Any query failure returns null instead of a list, so callers may get null as
                // well as an empty list.
                a1 = aq.ToList();
             }catch
            {
                a1 = null;
            }
            return a1;
        }
        public Item getItem(int id)
        {
            var aq = from x in db.Items
                      where x.Id == id
                      select x;
            // First throws InvalidOperationException when no item has this id; update and delete
            // behave the same way.
            Item a1 = aq.First();
            return a1;
        }
        public int totalPictures()
        {
            // Returns the highest item id, or 0 when there are no items. It is not a count: with
            // ids 3 and 41 it returns 41.
            return db.Items.OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();
        }
        public List<Item> getAllItems()
        {
            var aq = from x in db.Items
                     select x;
            List<Item> a1 = aq.ToList();
            return a1;
        }
        public void update(Item a)
        {
            Console.WriteLine(a.Name);
            Console.WriteLine(a.Price);
            var aq = from x in db.Items
                     where x.Id == a.Id
                     select x;
            Item p = aq.First();
            // Only Price and Name are copied onto the tracked item; Type and Picture keep their
            // stored values.
            p.Price = a.Price;
            p.Name = a.Name;
            db.SaveChanges();

        }
        public void delete(int id)
        {
            var aq = from x in db.Items
                     where x.Id == id
                     select x;
            Item p = aq.First();
            db.Items.Remove(p);   
            db.SaveChanges();
        }
    }
}
