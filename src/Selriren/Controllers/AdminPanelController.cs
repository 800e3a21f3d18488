/*
 * Serves the administrator pages for adding, editing, deleting and listing shop items. Almost
 * every action first reads the User stored in session and sends anyone whose status is not 1,
 * including a visitor with no session user, back to the Home admin login. Adding an item is a flow
 * across several requests held in session: a category action stores the type, Submit stores the
 * form data as an Item, savePicture stores the saved image file name, and AddToDb joins them and
 * writes the item through IAdmin. Edits and deletes go straight to IAdmin by item id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Selriren.Models;

namespace Selriren.Controllers
{
    public class AdminPanelController : Controller
    {
        /// <summary>
        /// Item data access, supplied through the constructor by Ninject as Admin.
        /// </summary>
        private IAdmin inter;
        /// <summary>
        /// Category of the item being added, kept in session under ItemType. It stays 0 until
        /// dress, shoes or jewellery sets it to 1, 2 or 3.
        /// </summary>
        private int type { get { return (int)(Session["ItemType"] ?? 0); } set { Session["ItemType"] = value; } }
        public AdminPanelController(IAdmin tem)
        {
            inter = tem;
        }
        public ActionResult Index()
        {
            User s = (User)Session["User"];
            // The null-conditional turns a missing session user into null, which is not 1, so that
            // case is redirected too.
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult dress()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            // Type 1 is dresses; Submit later stamps this value onto the new item.
            type = 1;
            return RedirectToAction("Add");
        }
        public ActionResult shoes()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            type = 2;
            return RedirectToAction("Add");
        }
        public ActionResult jewellery()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            type = 3;
            return RedirectToAction("Add");
        }
        public ActionResult AddToDb()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            // Relies on Submit having stored the Item earlier in this session, and optionally on
            // savePicture having stored the image name.
            Item obj = (Item)Session["Item"];
            obj.Picture = (string)Session["Image"];
            // Clears the image name so the next item does not reuse this picture.
            Session["Image"] = null;
            inter.addItem(obj);
            return RedirectToAction("Type");
        }
        public ActionResult Submit(Item d)
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            Console.WriteLine(d.Price);
            Console.WriteLine(d.Name);
            // The category comes from session rather than from the form, so Submit must follow one
            // of the category actions.
            d.Type = type;
            Session["Item"] = d;
            return RedirectToAction("Add");
        }
        public ActionResult Type()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult savePicture()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            if (Request.Files.Count > 0)
            {
                string path = "~/Content/Items/";
                var file = Request.Files[0];
                // The file is named from the highest item id plus one; with a top id of 41 the
                // upload becomes img42 plus its extension.
                int x = inter.totalPictures() + 1;
                string image1 = "img" + x + ".";
                if (file != null && file.ContentLength > 0)
                {
                    var fileName = Path.GetFileName(file.FileName);
                    // The extension is the text after the last dot; a name with no dot yields the
                    // whole name, which then fails the check.
                    string[] ab = fileName.Split('.');                    
                    if (!new List<string> { "png", "jpg", "jpeg", "gif" }.Contains(ab[ab.Length - 1].ToLower()))
                    {
                        ViewBag.print = "Only png, jpg or gif pictures";
                        return View("Picture");
                    }
                    // Appends the extension in its original case, so Photo.JPG passes the
                    // lowercase check and is saved as img42.JPG.
                    image1 = image1 + ab[ab.Length - 1];
                    var path1 = Path.Combine(Server.MapPath(path), image1);
                    file.SaveAs(path1);
                    // Only the file name is kept, not the path; AddToDb copies it into
                    // Item.Picture.
                    Session["Image"] = image1;
                }
            }
            // If there is no upload or the file is empty, nothing is saved and any earlier image
            // name stays in session.
            return RedirectToAction("Add");
        }
        public ActionResult Add()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult Picture()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult form()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            return View();
        }
        public ActionResult Update()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            List<Item> p = inter.getAllItems();
            return View(p);
        }
        public ActionResult getItem(int id)
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            Item i = inter.getItem(id);
            return View(i);
        }
        public ActionResult UpdateDb(Item obj)
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            // Admin.update copies only Name and Price onto the stored item.
            inter.update(obj);
            return RedirectToAction("Update");
        }
        public ActionResult Delete()
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            List<Item> p = inter.getAllItems();
            return View(p);
        }
        public ActionResult deleteForm(int id)
        {
            User s = (User)Session["User"];
            if (s?.status != 1)
            {
                return RedirectToAction("Admin", "Home");
            }
            inter.delete(id);
            return RedirectToAction("Delete");
        }
        /// <summary>
        /// Unlike the actions above, these category listings do not check the session user.
        /// </summary>
        public ActionResult Category()
        {
            return View();
        }
        public ActionResult DressAdmin()
        {
            // Records the last category browsed under the shared Type session key, which
            // UserController.shop also reads.
            Session["Type"] = 1;
            List<Item> p = inter.getItems(1);
            return View(p);
        }
        public ActionResult JewelleryAdmin()
        {
            Session["Type"] = 3;
            List<Item> p = inter.getItems(3);
            return View(p);
        }
        public ActionResult ShoesAdmin()
        {
            Session["Type"] = 2;
            List<Item> p = inter.getItems(2);
            return View(p);
        }
        public ActionResult SignOut()
        {
            // Ends the whole session, dropping the user and any item still being added.
            Session.Abandon();
            return RedirectToAction("Admin", "Home");
        }
    }
}
