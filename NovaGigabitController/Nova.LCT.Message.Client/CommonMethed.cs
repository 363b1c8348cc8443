/*
 * Turns strings received as messages back into objects. IsXml checks for an XML declaration.
 * DeserializeXml reads XML through XmlSerializer with DTDs and external resolution switched off.
 * DesrializeBinary decodes Base64 and runs BinaryFormatter with RestrictedBinder attached, which
 * limits the assemblies and core types the stream may name. Both deserializers catch every
 * exception and report failure only through their return value.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace Nova.LCT.Message.Client
{
    public static class CommonMethed
    {
        /// <summary>
        /// True only when the text begins with the exact, case-sensitive prefix "&lt;?xml"; null or
        /// blank text, leading whitespace or a byte order mark all give false.
        /// </summary>
        public static bool IsXml( string buffer)
        {
            if (string.IsNullOrWhiteSpace(buffer)
                || !buffer.StartsWith("<?xml", StringComparison.Ordinal))
            {
                return false;
            }
            return true;
        }

        //反序列化
        public static bool DesrializeBinary<T> (ref T obj, string str)
        {
            // Any failure returns false, including invalid Base64 or a type the binder refuses.
            // obj is reset to default first, and the cast result is assigned only on success, so
            // on false obj holds default(T).
            try
            {
                obj = default(T);
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder is built from the assembly that defines T, so the stream may only
                // name types from T's assembly, the core library or this assembly.
                formatter.Binder = new RestrictedBinder(typeof(T).Assembly);
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(str));
                obj = (T)formatter.Deserialize(stream);
                stream.Flush();
                stream.Close();
            }
            catch (Exception)
            {
                return false;
            } 
            return true;       
        }

        /// <summary>
        /// 得到XML对象
        /// </summary>
        /// <param name="str">XML字符串</param>
        /// <returns>任意对象</returns>
        public static T DeserializeXml<T>( string str)
        {

            // Every exception is caught and default(T) returned, so for a reference type a failed
            // parse and a null result look the same to the caller.
            try
            {
                T result;
                result = default(T);

                XmlSerializer serializer = new XmlSerializer(typeof(T));//创建序列化对象

                XmlReaderSettings settings = new XmlReaderSettings();
                // Prohibit makes a document containing a DOCTYPE throw, which ends in the catch
                // below; with no resolver, nothing external is fetched while reading.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;

                using (TextReader reader = new StringReader(str))
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    result = (T)serializer.Deserialize(xmlReader);//把XML字符串反序列化为对应的类
                }
                return result;
            }
            catch(Exception)
            {
                return default(T);

            } 
        }

        /// <summary>
        /// Holds three allowed assembly simple names: the target type's assembly, the core library,
        /// and the assembly that contains CommonMethed.
        /// </summary>
        private sealed class RestrictedBinder : SerializationBinder
        {
            private readonly string[] _allowedAssemblies;
            private readonly string _coreAssemblyName;

            public RestrictedBinder(Assembly targetAssembly)
            {
                _coreAssemblyName = typeof(object).Assembly.GetName().Name;
                _allowedAssemblies = new string[]
                {
                    targetAssembly.GetName().Name,
                    _coreAssemblyName,
                    typeof(CommonMethed).Assembly.GetName().Name
                };
            }

            /// <summary>
            /// Arrays are judged by their element type, and non-core types only by their assembly
            /// name. A core type must not be a delegate. It passes if it is a Nullable of permitted
            /// types, a primitive, an enum or one of the listed types, or if it lives in
            /// System.Collections or System.Collections.Generic. Example: List&lt;string&gt; passes
            /// because string is permitted and the namespace check accepts the list itself.
            /// Dictionary&lt;string, Action&gt; fails because Action is a delegate.
            /// </summary>
            private bool IsPermittedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsPermittedType(type.GetElementType());
                }
                if (type.Assembly != typeof(object).Assembly)
                {
                    return Array.IndexOf(_allowedAssemblies, type.Assembly.GetName().Name) >= 0;
                }
                if (typeof(Delegate).IsAssignableFrom(type))
                {
                    return false;
                }
                if (type.IsGenericType)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsPermittedType(argument))
                        {
                            return false;
                        }
                    }
                    if (type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    {
                        return true;
                    }
                }
                if (type.IsPrimitive || type.IsEnum
                    || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(DateTimeOffset)
                    || type == typeof(TimeSpan) || type == typeof(Guid))
                {
                    return true;
                }
                return type.Namespace == "System.Collections"
                    || type.Namespace == "System.Collections.Generic";
            }

            /// <summary>
            /// Throws for any assembly outside the list. For core types it also demands that the
            /// type resolve and pass IsPermittedType; types from the other two assemblies are
            /// accepted by name alone. Returning null leaves the actual type lookup to the
            /// formatter's default mechanism.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // AssemblyName drops version, culture and key token, so the check compares simple
                // names only.
                string name = new AssemblyName(assemblyName).Name;
                if (Array.IndexOf(_allowedAssemblies, name) < 0)
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }
                if (name == _coreAssemblyName)
                {
                    Type type = typeof(object).Assembly.GetType(typeName, false);
                    if (type == null || !IsPermittedType(type))
                    {
                        throw new SerializationException("Type not allowed: " + typeName);
                    }
                }
                return null;
            }
        }

    }
}
