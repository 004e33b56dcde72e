/*
 * Creates objects from type names and invokes their methods by name through reflection.
 * GetNewInstance builds an object with its parameterless constructor and copies matching
 * dictionary entries into its public properties. ExecuteMethod calls a public method on an object
 * with the given arguments. Both log any failure and rethrow it wrapped in a plain Exception.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Service
{
    public class ReflectService
    {
        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(ReflectService));

        /// <summary>
        ///根据类的名字进行实例化
        /// </summary>
        /// <param name="className"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        public object GetNewInstance(string className, IDictionary<string, object> properties)
        {
            object obj = null;
            try
            {
                // Type.GetType resolves a name without an assembly only in the calling assembly or
                // mscorlib, and CreateInstance takes the same string, so className must be the
                // namespace-qualified name of such a type; otherwise a null surfaces as
                // NullReferenceException and is wrapped.
                Type type = Type.GetType(className);
                obj = type.Assembly.CreateInstance(className);// 在包含指定类的程序集中创建实例
                PropertyInfo[] pros = obj.GetType().GetProperties();//返回属性
                foreach (PropertyInfo p in pros)
                {
                    // Dictionary keys with no matching property are ignored, and a value of the
                    // wrong type makes SetValue throw.
                    if (properties.Keys.Contains(p.Name))
                    {
                        p.SetValue(obj, properties[p.Name], null);
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                throw new Exception(className + "实例生成失败：" + e.ToString());
            }
            return obj;
        }

        /// <summary>
        /// 涉及技术：泛型、运用反射机制执行相应方法并带多个参数的问题
        /// 根据对象t的名字运用反射机制（类的动态执行）
        /// 执行对象t中的name方法，且方法的参数为param，返回值是object类型。对所有的方法都适用
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t">类，如：InterfaceConfig，是要翻译的每个方法</param>
        /// <param name="name">具体到每个类的某个方法，如：Interface_Item.. </param>
        /// <param name="param">每个类方法中所要运用到的参数</param>
        /// <returns></returns>
        public object ExecuteMethod<T>(T t, string name, params object[] param)
        {
            MethodInfo methodInfo = null;
            object obj = null;
            try
            {
                if (t == null)
                {
                    throw new Exception("t不能为空!");
                }
                Type type = t.GetType();//得到类名再通过类名和方法来获取对象
                // GetMethod finds public methods only and throws AmbiguousMatchException for an
                // overloaded name. Exceptions from the invoked method arrive as
                // TargetInvocationException and are wrapped once more.
                methodInfo = type.GetMethod(name);//返回类中某一个方法
                if (methodInfo == null)
                {
                    throw new Exception(type.Name + "类中，未包含方法：" + name);
                }
                obj = methodInfo.Invoke(t, param);//调用指定的方法
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                throw new Exception("方法执行失败：" + e.ToString());
            }
            return obj;
        }
    }
}
