/*
 * Attaches two integers to a property, a category order and an order, stored unchanged; nothing
 * here sorts by them.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int categoryOrder, int order)
        {
            CategoryOrder = categoryOrder;
            Order = order;
        }

        public int CategoryOrder { get; private set; }

        public int Order { get; private set; }
    }
}
