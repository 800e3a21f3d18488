/*
 * Drives UserController, the signed-in customer side, with a session that already holds a user, so
 * no log-in step is needed. It checks the redirect to log-in when there is no user, feedback
 * storage, building an order from the category pages, and the price search.
 */
using System.Linq;
using System.Web.Mvc;
using Selriren.Controllers;
using Selriren.Models;
using Xunit;

namespace Selriren.Tests
{
    public class UserControllerTests
    {
        private readonly Site.Session session = new Site.Session();
        private readonly UserController user;

        public UserControllerTests()
        {
            Site.Empty();
            session["User"] = new User { Name = "Cy", Password = "pw" };
            user = Site.With(new UserController(new UserClass()), session);
        }

        [Fact]
        public void WithoutASessionEveryActionLeadsToLogInAndSignOutEndsTheSession()
        {
            // This controller gets an empty session, so every action it declares must redirect to
            // Home/Admin.
            Assert.All(Site.Guarded(Site.With(new UserController(new UserClass()))), t => Assert.Equal("Home/Admin", t));
            Assert.All(new[] { user.Index(), user.Home() }, r => Assert.IsType<ViewResult>(r));

            Assert.Equal("Home/Admin", Site.Target(user.SignOut()));
            Assert.Null(session["User"]);
        }

        [Fact]
        public void FeedbackIsStoredAndReturnsToTheForm()
        {
            Assert.Equal("User/Feedback", Site.Target(user.AddFeedBack(new FeedBack { Name = "Cy", Comment = "Great" })));
            Assert.Equal("Great", new ShoppingSiteEntities2().FeedBacks.Single(f => f.Name == "Cy").Comment);
        }

        [Fact]
        public void ShopAddsToTheOrderAndReturnsToTheCategory()
        {
            var dress = Site.AddItem("Red dress", 40, 1);
            var boots = Site.AddItem("Boots", 90, 2);

            user.DressUser();
            Assert.Equal("User/DressUser", Site.Target(user.shop(dress.Id)));
            Assert.Equal(new[] { "Boots" }, Site.Names(user.ShoesUser()));
            Assert.Equal("User/ShoesUser", Site.Target(user.shop(boots.Id)));
            user.JewelleryUser();
            // The redirect follows the category page last viewed, not the item's own type: boots
            // bought after opening jewellery return to JewelleryUser.
            Assert.Equal("User/JewelleryUser", Site.Target(user.shop(boots.Id)));

            // The order keeps the purchase sequence and repeats, since Boots was bought twice.
            Assert.Equal(new[] { "Red dress", "Boots", "Boots" }, Site.Names(user.Order()));
            // The order belongs to the session, so another user's fresh session lists nothing.
            Assert.Empty(Site.Names(Site.With(new UserController(new UserClass()), new Site.Session { ["User"] = new User() }).Order()));
        }

        [Fact]
        public void SearchListsTheItemsAtOrBelowThePrice()
        {
            Site.AddItem("Red dress", 40, 1);
            Site.AddItem("Boots", 90, 2);

            // The bound is inclusive: 50 returns only the 40 dress, while 90 also returns the 90
            // boots.
            Assert.Equal(new[] { "Red dress" }, Site.Names(user.GetAll(50)));
            Assert.Equal(2, Site.Names(user.GetAll(90)).Count());
        }
    }
}
