/*
 * Turns a lambda such as () => Title into the string "Title", accepting only access to an instance
 * property.
 */
namespace Zentato.Publisher.Infraestructure.Observers
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    internal static class PropertySupport
    {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }

            // A body that is not a member access, such as a method call or a constant, is
            // rejected.
            if (!(propertyExpression.Body is MemberExpression memberExpression))
            {
                throw new ArgumentNullException(nameof(memberExpression));
            }

            // Field accesses are rejected here.
            if (!(memberExpression.Member is PropertyInfo property))
            {
                throw new ArgumentNullException(nameof(property));
            }

            // GetGetMethod(true) also finds non-public getters, so only static properties fail
            // this check.
            if (property.GetGetMethod(true).IsStatic)
            {
                throw new ArgumentException(nameof(propertyExpression));
            }

            return memberExpression.Member.Name;
        }
    }
}
