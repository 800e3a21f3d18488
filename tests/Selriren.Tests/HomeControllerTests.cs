/*
 * Drives HomeController, the public side of the shop, over the emptied database with one shared
 * Session, covering listings, static pages, feedback, log-in routing and account creation. Stored
 * rows are read back through fresh ShoppingSiteEntities2 contexts, so the checks see what reached
 * the database rather than what the controller returned.
 */
using System.Linq;
using System.Web.Mvc;
using Selriren.Controllers;
using Selriren.Models;
using Xunit;

namespace Selriren.Tests
{
    public class HomeControllerTests
    {
        private readonly Site.Session session = new Site.Session();
        private readonly HomeController home;

        public HomeControllerTests()
        {
            Site.Empty();
            home = Site.With(new HomeController(new Home()), session);
        }

        [Fact]
        public void CatalogueListsTheItemsOfEachType()
        {
            Site.AddItem("Red dress", 40, 1);
            Site.AddItem("Blue dress", 90, 1);
            Site.AddItem("Boots", 60, 2);

            // The listing order is not fixed, so the names are sorted before comparing; type 1
            // lists as dresses and type 2 as shoes.
            Assert.Equal(new[] { "Blue dress", "Red dress" }, Site.Names(home.Dress()).OrderBy(n => n));
            Assert.Equal(new[] { "Boots" }, Site.Names(home.Shoes()));
            Assert.Empty(Site.Names(home.Jewellery()));
        }

        [Fact]
        public void StaticPagesShowTheirViews()
        {
            Assert.All(new[] { home.Offers(), home.About(), home.Contact() }, r => Assert.IsType<ViewResult>(r));
        }

        [Fact]
        public void FeedbackIsStoredAndReturnsToTheForm()
        {
            var result = (RedirectToRouteResult)home.AddFeedBack(new FeedBack { Name = "Ann", Comment = "Nice shop" });

            Assert.Equal("Feedback", result.RouteValues["action"]);
            Assert.Equal("Nice shop", new ShoppingSiteEntities2().FeedBacks.Single(f => f.Name == "Ann").Comment);
        }

        [Fact]
        public void LogInSendsAdministratorsAndCustomersToTheirPanelsAndOthersBack()
        {
            // Bob is a customer with status 0. Site.Empty removes such users, while the admin
            // account used by the log-in below survives it.
            new Home().AddUser(new User { Name = "Bob", UserName = "bob", Password = "pw", status = 0 });

            // Log-in matches on Name, not UserName, and sends the admin to AdminPanel/Index and
            // the customer to User/Index.
            Assert.Equal("AdminPanel/Index", Site.Target(home.LogIn(new User { Name = "admin", Password = "admin" })));
            Assert.Equal("User/Index", Site.Target(home.LogIn(new User { Name = "Bob", Password = "pw" })));
            Assert.NotNull(session["User"]);
            // A wrong password and an unknown name both redirect to the Admin action with no
            // controller named, which Target shows as /Admin.
            Assert.Equal("/Admin", Site.Target(home.LogIn(new User { Name = "Bob", Password = "wrong" })));
            Assert.Equal("/Admin", Site.Target(home.LogIn(new User { Name = "nobody", Password = "pw" })));
        }

        [Fact]
        public void CreateAccountStoresACustomerAndRefusesATakenNameOrEmail()
        {
            var user = new User { Name = "Bob", UserName = "bob", Password = "pw", Email = "bob@example.org" };
            // A new account is signed in at once as a customer, with status 0 in the session.
            Assert.Equal("User/Index", Site.Target(home.HomePage(user)));
            Assert.Equal(0, ((User)session["User"]).status);

            // One user reuses only the username and the other only the email; either clash gives
            // back the CreateAccount view with the message.
            foreach (var taken in new[] { new User { UserName = "bob", Email = "new@example.org" }, new User { UserName = "new", Email = "bob@example.org" } })
            {
                var again = (ViewResult)home.HomePage(taken);
                Assert.Equal("CreateAccount", again.ViewName);
                Assert.Equal("Username or email Already in use........", again.ViewBag.print);
            }
            // Neither refused user was stored, so Bob is still the only customer.
            Assert.Single(new ShoppingSiteEntities2().Users.Where(u => u.status == 0));
        }

        [Fact]
        public void CheckUserNameTellsWhetherTheNameIsTaken()
        {
            new Home().AddUser(new User { Name = "Bob", UserName = "bob", status = 0 });

            // CheckUserName reads UserName from the query string, and its JSON data is true when
            // that name is taken.
            Assert.Equal(true, Site.With(new HomeController(new Home()), query: "UserName=bob").CheckUserName().Data);
            Assert.Equal(false, Site.With(new HomeController(new Home()), query: "UserName=zed").CheckUserName().Data);
        }
    }
}
