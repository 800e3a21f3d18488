/*
 * Exercises the admin panel controller against the emptied test database while signed in as the
 * seeded admin account. The constructor logs in through HomeController with the same Session
 * object that the admin controller then uses, so that log-in is what opens the admin actions. Each
 * test chains calls on one controller, because the item type, details and picture chosen by
 * earlier calls carry over to AddToDb.
 */
using System.Linq;
using System.Web.Mvc;
using Selriren.Controllers;
using Selriren.Models;
using Xunit;

namespace Selriren.Tests
{
    public class AdminPanelControllerTests
    {
        private readonly Site.Session session = new Site.Session();
        private readonly AdminPanelController admin;

        public AdminPanelControllerTests()
        {
            Site.Empty();
            Site.With(new HomeController(new Home()), session).LogIn(new User { Name = "admin", Password = "admin" });
            admin = Site.With(new AdminPanelController(new Admin()), session);
        }

        [Fact]
        public void WithoutAnAdministratorEveryGuardedActionLeadsToLogInAndSignOutEndsTheSession()
        {
            // The two sessions cover no user at all and a customer with status 0. Category and the
            // three listing actions are left out of the check, and every other declared action
            // must send the visitor to Home/Admin.
            foreach (var other in new[] { new Site.Session(), new Site.Session { ["User"] = new User { status = 0 } } })
                Assert.All(Site.Guarded(Site.With(new AdminPanelController(new Admin()), other), "Category", "DressAdmin", "ShoesAdmin", "JewelleryAdmin"), t => Assert.Equal("Home/Admin", t));

            Assert.Equal("Home/Admin", Site.Target(admin.SignOut()));
            Assert.Null(session["User"]);
        }

        [Fact]
        public void AddStoresItemsWithTheirTypeAndPicture()
        {
            var upload = new Site.Upload("my.green.png");
            var notes = new Site.Upload("notes.txt");
            admin.dress();
            // Choosing jewellery from a second controller with its own session must leave this
            // controller's dress choice alone; the empty jewellery list at the end checks that.
            Site.With(new AdminPanelController(new Admin()), new Site.Session { ["User"] = session["User"] }).jewellery();
            // A .txt upload is refused: the Picture view comes back and SaveAs is never called.
            Assert.Equal("Picture", ((ViewResult)Site.With(admin, session, "", notes).savePicture()).ViewName);
            Assert.Null(notes.SavedAs);
            admin.Submit(new Item { Name = "Green dress", Price = 70 });
            Site.With(admin, session, "", upload).savePicture();
            // The saved name keeps only the last extension of my.green.png and is numbered 1,
            // because the emptied table holds no item yet; Site's MapPath returns the virtual path
            // unchanged.
            Assert.Equal("~/Content/Items/img1.png", upload.SavedAs);
            // The redirect names no controller, so Target renders it as /Type.
            Assert.Equal("/Type", Site.Target(admin.AddToDb()));
            admin.shoes();
            admin.Submit(new Item { Name = "Sandals", Price = 30 });
            admin.AddToDb();

            // The stored Picture is the bare file name, without the ~/Content/Items/ folder; the
            // sandals, saved with no upload, keep a null Picture.
            Assert.Equal("img1.png", Site.Items(admin.DressAdmin()).Single(i => i.Name == "Green dress").Picture);
            Assert.Null(Site.Items(admin.ShoesAdmin()).Single(i => i.Name == "Sandals").Picture);
            Assert.Empty(Site.Items(admin.JewelleryAdmin()));
        }

        [Fact]
        public void UpdateStoresTheNewNameAndPrice()
        {
            var item = Site.AddItem("Sandals", 30, 2);
            Assert.Equal("Sandals", ((Item)((ViewResult)admin.getItem(item.Id)).Model).Name);

            Assert.Equal("/Update", Site.Target(admin.UpdateDb(new Item { Id = item.Id, Name = "Flip flops", Price = 25 })));
            var stored = Site.Items(admin.Update()).Single();
            // The update carries no Type, and the stored item must keep type 2.
            Assert.Equal(("Flip flops", 25, 2), (stored.Name, stored.Price, stored.Type));
        }

        [Fact]
        public void DeleteRemovesTheItem()
        {
            var item = Site.AddItem("Sandals", 30, 2);
            var boots = Site.AddItem("Boots", 60, 2);

            Assert.Equal("/Delete", Site.Target(admin.deleteForm(item.Id)));
            Assert.Equal("Boots", Site.Items(admin.Delete()).Single().Name);
            var upload = new Site.Upload("new.png");
            Site.With(admin, session, "", upload).savePicture();
            // The expected number is one past Boots's Id, which is the higher of the two inserted
            // Ids and the only row left after the delete.
            Assert.Equal("~/Content/Items/img" + (boots.Id + 1) + ".png", upload.SavedAs);
        }
    }
}
