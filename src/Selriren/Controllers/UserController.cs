/*
 * Serves the signed-in shopper's pages through IUser: browsing items by category, adding them to a
 * session cart, viewing the cart, price search and feedback. Each action first requires some user
 * in session, admin or not, and otherwise sends the visitor to the Home login page. The category
 * pages record the current type in session, so shop can return the shopper to the list they came
 * from after adding an item.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Selriren.Models;

namespace Selriren.Controllers
{
    public class UserController : Controller
    {
        /// <summary>
        /// Cart kept in session under Cart. The getter creates and stores an empty list on first
        /// use, so it is never null while a session exists.
        /// </summary>
        private List<Item> ls { get { return (List<Item>)(Session["Cart"] ?? (Session["Cart"] = new List<Item>())); } set { Session["Cart"] = value; } }
        private static int type = 0;
        private IUser obj;
        public UserController(IUser tem)
        {
            obj = tem;
        }
        public ActionResult Index()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult Home()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult Feedback()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult AddFeedBack(FeedBack obj)
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            // this.obj is the IUser field; the bare obj here is the posted FeedBack.
            this.obj.addComment(obj);
            return RedirectToAction("Feedback", "User");
        }
        public ActionResult SignOut()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            // After Abandon the session can still be used for the rest of this request, so the
            // cart is reset to an empty list in it.
            Session.Abandon();
            ls = new List<Item>();
            return RedirectToAction("Admin","Home");
        }
        public ActionResult Category()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult DressUser()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            Session["Type"] = 1;
            List<Item> p = obj.getItems(1);
            return View(p);
        }
        /// <summary>
        /// Adds the item with this id to the cart, then redirects to the category page the shopper
        /// last viewed.
        /// </summary>
        public ActionResult shop(int id)
        {
            User u = (User)Session["User"];
            if (u == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            Item item = obj.getItem(id);
            ls.Add(item);
            // Unboxing needs Session["Type"] to hold an int, so a category page must have been
            // shown in this session first.
            int  m = (int)Session["Type"];
            // A value of 1 returns to dresses, 2 returns to shoes, and any other value, including
            // 3, returns to jewellery.
            if (m == 1)
            {
                return RedirectToAction("DressUser", "User");
            }
            else if (m == 2)
            {
                return RedirectToAction("ShoesUser", "User");

            }
            else
            {
                return RedirectToAction("JewelleryUser", "User");
            }
        }
        public ActionResult JewelleryUser()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            Session["Type"] = 3;
            List<Item> p = obj.getItems(3);
            return View(p);
        }
        public ActionResult ShoesUser()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            Session["Type"] = 2;
            List<Item> p = obj.getItems(2);
            return View(p);
        }

        public ActionResult Order()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            // Each shop call adds one entry, so an item added twice appears twice here.
            List<Item> p = ls;
            return View(p);
        }
        public ActionResult Search()
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
       

        /// <summary>
        /// Passes id unchanged to IUser.getPrice and shows the returned items.
        /// </summary>
        public ActionResult GetAll(int id)
        {
            User s = (User)Session["User"];
            if (s == null)
            {
                return RedirectToAction("Admin", "Home");
            }
            List<Item> p = obj.getPrice(id);
            return View(p);
        }
    }
}
