/*
 * Shop item entity held in the Items set; Type is the number getItems filters on.
 */
namespace Selriren.Models
{
    using System;

    public partial class Item
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public string Picture { get; set; }
        public int Type { get; set; }
    }
}
