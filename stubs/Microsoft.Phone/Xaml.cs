// Stand-in for the phone's XAML loader: builds a XAML resource of the app's assembly onto its root object.
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
	static class Xaml
	{
		internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

		// The resource is named by the file name that the Uri ends with; null when there is none.
		internal static XElement read(Assembly _assembly, Uri _uri)
		{
			Stream stream = _assembly.GetManifestResourceStream(Path.GetFileName(_uri.OriginalString));
			return stream == null ? null : XElement.Load(stream);
		}

		internal static void build(object _root, object _target, XElement _element)
		{
			Type type = _target.GetType();
			foreach (XAttribute attribute in _element.Attributes())
			{
				if (attribute.IsNamespaceDeclaration || attribute.Name == X + "Class")
					continue;
				if (attribute.Name == X + "Name")
				{
					((FrameworkElement)_root).m_names[attribute.Value] = _target;
					continue;
				}
				EventInfo eventInfo = type.GetEvent(attribute.Name.LocalName);
				if (eventInfo != null)
				{
					eventInfo.AddEventHandler(_target, Delegate.CreateDelegate(eventInfo.EventHandlerType, _root, attribute.Value));
					continue;
				}
				PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
				// Every other attribute is parsed as an enum value, unlike the phone's XAML
				// parser, which also converts numbers, strings and other types.
				property.SetValue(_target, Enum.Parse(property.PropertyType, attribute.Value));
			}
			foreach (XElement child in _element.Elements())
			{
				string name = child.Name.LocalName;
				if (name.Contains('.'))
				{
					IList collection = (IList)type.GetProperty(name.Substring(name.IndexOf('.') + 1)).GetValue(_target);
					foreach (XElement item in child.Elements())
						collection.Add(create(_root, item));
				}
				else if (type.GetProperty("Children") is PropertyInfo children)
					((IList)children.GetValue(_target)).Add(create(_root, child));
				else
					type.GetProperty("Content").SetValue(_target, create(_root, child));
			}
		}

		static object create(object _root, XElement _element)
		{
			string space = _element.Name.NamespaceName;
			Type type = space.StartsWith("clr-namespace:")
				? Type.GetType(space.Substring(14).Replace(";assembly=", "." + _element.Name.LocalName + ", "), true)
				: typeof(Xaml).Assembly.GetType("System.Windows.Controls." + _element.Name.LocalName, true);
			object created = Activator.CreateInstance(type);
			build(_root, created, _element);
			return created;
		}
	}
}
