/*
 * Holds one feedback entry: an integer Id, a name and comment text.
 */
namespace Selriren.Models
{
    using System;

    public partial class FeedBack
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
    }
}
