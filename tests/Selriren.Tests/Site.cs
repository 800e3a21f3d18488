/*
 * Test harness shared by the controller tests. It hands a controller an HTTP context whose
 * session, query string, uploads and path mapping are in-memory objects, and it reads back where
 * an action redirected or which items it listed. It also empties and fills the database through
 * the site's own models. Every test class empties that one database in its constructor, so test
 * parallelization is switched off for the whole assembly.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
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
        /// <summary>
        /// Sets up the given controller and returns it, so a test can prepare it and call an action
        /// in one expression. Without a session each call gets an empty one, and an empty query
        /// gives an empty collection in which every key reads null.
        /// </summary>
        public static T With<T>(T controller, Session session = null, string query = "", params Upload[] uploads) where T : Controller
        {
            var context = new Context(session ?? new Session(), new Request(HttpUtility.ParseQueryString(query), uploads));
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            return controller;
        }

        /// <summary>Calls each action of the controller but the named ones, with default arguments, and returns where each one led.</summary>
        public static IEnumerable<string> Guarded(Controller controller, params string[] unguarded) =>
            controller.GetType().GetMethods().Where(m => m.DeclaringType == controller.GetType() && !unguarded.Contains(m.Name))
                .Select(m => Target((ActionResult)m.Invoke(controller, m.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)0 : null).ToArray())));

        /// <summary>
        /// Throws InvalidCastException unless the action returned a view whose model is a
        /// List&lt;Item&gt;.
        /// </summary>
        public static List<Item> Items(ActionResult result) => (List<Item>)((ViewResult)result).Model;

        public static IEnumerable<string> Names(ActionResult result) => Items(result).Select(i => i.Name);

        /// <summary>
        /// Throws unless the result is a route redirect. A missing controller value concatenates as
        /// an empty string, so a redirect naming only the action Admin reads /Admin.
        /// </summary>
        public static string Target(ActionResult result)
        {
            var values = ((RedirectToRouteResult)result).RouteValues;
            return values["controller"] + "/" + values["action"];
        }

        public static void Empty()
        {
            // Users with a status other than 0 are kept, such as the admin account the log-in
            // tests rely on. The names are quoted because PostgreSQL folds unquoted names to lower
            // case.
            new ShoppingSiteEntities2().Database.ExecuteSqlCommand("DELETE FROM \"Item\"; DELETE FROM \"FeedBack\"; DELETE FROM \"User\" WHERE status = 0");
        }

        public static Item AddItem(string name, int price, int type)
        {
            var item = new Item { Name = name, Price = price, Type = type };
            // This stores the item through the Admin model, as the admin panel does; the tests
            // then rely on addItem filling in the Id they read from the returned item.
            new Admin().addItem(item);
            return item;
        }

        public class Session : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public override object this[string name]
            {
                // A missing key gives null instead of throwing, which is how the tests see a
                // signed-out session.
                get => values.TryGetValue(name, out var value) ? value : null;
                set => values[name] = value;
            }

            /// <summary>
            /// Abandon empties every entry of this session.
            /// </summary>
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
            /// <summary>
            /// Each call makes a new Server, which holds no state, so nothing is lost between
            /// calls.
            /// </summary>
            public override HttpServerUtilityBase Server => new Server();
        }

        /// <summary>Maps a virtual path to itself, so that a test sees where a file is saved.</summary>
        private class Server : HttpServerUtilityBase
        {
            /// <summary>
            /// A path such as ~/Content/Items/img1.png therefore comes back as is and lands in
            /// Upload.SavedAs.
            /// </summary>
            public override string MapPath(string path) => path;
        }

        public class Upload : HttpPostedFileBase
        {
            private readonly string name;
            public string SavedAs;

            public Upload(string name)
            {
                this.name = name;
            }

            public override string FileName => name;
            /// <summary>
            /// A length of 1 makes the upload look non-empty to any code that checks ContentLength.
            /// </summary>
            public override int ContentLength => 1;
            /// <summary>
            /// Records the path instead of writing a file; SavedAs stays null when no save happens.
            /// </summary>
            public override void SaveAs(string filename) => SavedAs = filename;
        }

        /// <summary>
        /// Only Count and the integer indexer are overridden; any other member falls to
        /// HttpFileCollectionBase, which throws NotImplementedException.
        /// </summary>
        private class Files : HttpFileCollectionBase
        {
            private readonly Upload[] uploads;

            public Files(Upload[] uploads)
            {
                this.uploads = uploads;
            }

            public override int Count => uploads.Length;
            public override HttpPostedFileBase this[int index] => uploads[index];
        }

        private class Request : HttpRequestBase
        {
            private readonly NameValueCollection values;
            private readonly Upload[] uploads;

            public Request(NameValueCollection values, Upload[] uploads)
            {
                this.values = values;
                this.uploads = uploads;
            }

            /// <summary>
            /// Only the query string backs this indexer, so form, cookie and server values are
            /// absent.
            /// </summary>
            public override string this[string key] => values[key];
            /// <summary>
            /// Builds a new collection over the same uploads on each call.
            /// </summary>
            public override HttpFileCollectionBase Files => new Files(uploads);
        }
    }
}
