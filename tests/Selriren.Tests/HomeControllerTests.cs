using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Selriren.Controllers;
using Selriren.Models;
using Xunit;

namespace Selriren.Tests
{
    public class HomeControllerTests
    {
        public HomeControllerTests()
        {
            Site.Empty();
        }

        [Fact]
        public void CatalogueListsTheItemsOfEachType()
        {
            Site.AddItem("Red dress", 40, 1);
            Site.AddItem("Blue dress", 90, 1);
            Site.AddItem("Boots", 60, 2);
            var home = Site.With(new HomeController(new Home()));

            Assert.Equal(new[] { "Blue dress", "Red dress" }, Names(home.Dress()));
            Assert.Equal(new[] { "Boots" }, Names(home.Shoes()));
            Assert.Empty(Names(home.Jewellery()));
        }

        private static IEnumerable<string> Names(ActionResult result) =>
            ((List<Item>)((ViewResult)result).Model).Select(i => i.Name).OrderBy(n => n);
    }
}
