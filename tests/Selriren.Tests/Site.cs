using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Selriren.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selriren.Tests
{
    /// <summary>Gives a controller a request with a working session, over the database that setup.sh made (emptied first).</summary>
    public static class Site
    {
        public static T With<T>(T controller, Session session = null, string query = "") where T : Controller
        {
            var context = new Context(session ?? new Session(), new Request(HttpUtility.ParseQueryString(query)));
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            return controller;
        }

        public static void Empty()
        {
            new ShoppingSiteEntities2().Database.ExecuteSqlCommand("DELETE FROM \"Item\"; DELETE FROM \"FeedBack\"; DELETE FROM \"User\" WHERE status = 0");
        }

        public static Item AddItem(string name, int price, int type)
        {
            var item = new Item { Name = name, Price = price, Type = type };
            new Admin().addItem(item);
            return item;
        }

        public class Session : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public override object this[string name]
            {
                get => values.TryGetValue(name, out var value) ? value : null;
                set => values[name] = value;
            }

            public override void Abandon() => values.Clear();
        }

        private class Context : HttpContextBase
        {
            private readonly Session session;
            private readonly Request request;

            public Context(Session session, Request request)
            {
                this.session = session;
                this.request = request;
            }

            public override HttpSessionStateBase Session => session;
            public override HttpRequestBase Request => request;
        }

        private class Request : HttpRequestBase
        {
            private readonly NameValueCollection values;

            public Request(NameValueCollection values)
            {
                this.values = values;
            }

            public override string this[string key] => values[key];
        }
    }
}
