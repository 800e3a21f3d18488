/*
 * Serves the public pages, login, sign-up and feedback through IHome. LogIn routes a matched user
 * by status: 1 goes to the admin panel and 0 to the user area, each after the user is stored in
 * session. HomePage and ExitUser run the same sign-up steps: set status 0, reject a taken username
 * or email, and otherwise add the user and log them in. Dress, Shoes and Jewellery list items of
 * type 1, 2 and 3 and remember that type in session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Selriren.Models;

namespace Selriren.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Static, so this text is shared by every request and user, not kept per session.
        /// </summary>
        private static string message;
        private IHome obj;
        public HomeController(IHome tem)
        {
            this.obj = tem;
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Offers()
        {
            return View();
        }
        public ActionResult About()
        {
            return View();
        }
        public ActionResult Contact()
        {
            return View();
        }
        public ActionResult Feedback()
        {
            return View();
        }
        public ActionResult AddFeedBack(FeedBack obj)
        {
            this.obj.addComment(obj);
            return RedirectToAction("Feedback");
        }
        public ActionResult Admin()
        {
            return View();
        }
        public ActionResult LogIn(User u)
        {

            User m = obj.userExist(u);
            // A null result (no match) or any status other than 0 or 1 falls through to the login
            // page.
            if (m?.status == 1)
            {
                Session["User"] = m;
                return RedirectToAction("Index", "AdminPanel");
            }
            if (m?.status == 0)
            {
                Session["User"] = m;
                return RedirectToAction("Index", "User");
            }
            return RedirectToAction("Admin");
        }
        public ActionResult HomePage(User u)
        {
            
            // Sets status 0 whatever the form posted, so an account created here is a regular one
            // before the existence check and insert.
            u.status = 0;
            User k =  obj.checkAlreadyExist(u);
            if (k != null)
            {
                message = "Username or email Already in use........";
                ViewBag.print = message;
                return View("CreateAccount");
            }
            message = null;
            // Stores whatever AddUser returns as the logged-in user.
            Session["User"] = obj.AddUser(u);
            return RedirectToAction("Index", "User");
        }
        public ActionResult Dress()
        {
            Session["Type"] = 1;
            List<Item> p = obj.getItems(1);
            return View(p);
        }
        public ActionResult Jewellery()
        {
            Session["Type"] = 3;
            List<Item> p = obj.getItems(3);
            return View(p);
        }
        public ActionResult Shoes()
        {
            Session["Type"] = 2;
            List<Item> p = obj.getItems(2);
            return View(p);
        }
        public ActionResult CreateAccount()
        {
            // When model state is valid, the sign-up form is shown with no message; otherwise the
            // action redirects to itself.
            if (ModelState.IsValid == true)
            {
                message = null;
                ViewBag.message = message;
                return View();
            }
            return RedirectToAction("CreateAccount");
        }
        public JsonResult CheckUserName()
        {
            String userName = Request["UserName"];
            ShoppingSiteEntities2 db = new ShoppingSiteEntities2();
            try
            {
                // First throws when no user has this name, so true means the name is taken and
                // false means it is free; any other exception also yields false.
                var result = db.Users.First(x => x.UserName.Equals(userName));
                return Json(true, JsonRequestBehavior.AllowGet);
            }catch(Exception ex)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }
        public ActionResult ExitUser(User u)
        {

            u.status = 0;
            User k = obj.checkAlreadyExist(u);
            if (k != null)
            {
                message = "Username or email Already in use........";
                ViewBag.print = message;
                return View("CreateAccount");
            }
            message = null;
            Session["User"] = obj.AddUser(u);
            return RedirectToAction("Index", "User");
        }

    }
}
