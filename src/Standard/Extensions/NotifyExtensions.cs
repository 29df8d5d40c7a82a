using System;
using System.Linq.Expressions;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Extensions
{
    public static class NotifyExtensions
    {
        /// <summary>
        /// Sets field to value between the BeforeChange and AfterChange of the named property.
        /// </summary>
        public static void SetAndNotify2<T, TValue>(this T sender, out TValue field, TValue value, Expression<Func<T, TValue>> property)
        {
            DataEventPublisher.BeforeChange(sender, property);
            field = value;
            DataEventPublisher.AfterChange(sender, property);
        }
    }
}
