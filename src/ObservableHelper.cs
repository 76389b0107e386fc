/*
 * Turns a property-access lambda into the property's name and wraps it in change-event arguments.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Reflection;

namespace PelveTro
{
    //使用静态的助手类
    public static class ObservableHelper
    {
        //创建PropertyChangedEventArgs 对象
        public static PropertyChangedEventArgs CreateArgs<T>(Expression<Func<T, object>> propertyExpression)
        {
            var propertyName = GetPropertyName(propertyExpression);
            return new PropertyChangedEventArgs(propertyName);
        }
        //得到属性名为字符串
        public static string GetPropertyName<T>(Expression<Func<T, object>> propertyExpression)
        {
            // A value-type property boxed to object arrives wrapped in a conversion node, so the
            // member is read from its operand. A body that is not a property access leaves a null,
            // and the next dereference throws NullReferenceException.
            var body = propertyExpression.Body as UnaryExpression;
            MemberExpression expression;
            if (body != null)
            {
                expression = body.Operand as MemberExpression;
            }
            else
            {
                expression = propertyExpression.Body as MemberExpression;
            }
            var propInfo = expression.Member as PropertyInfo;
            return propInfo.Name;
        }
    }
}
