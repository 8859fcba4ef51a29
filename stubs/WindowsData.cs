// Stand-in for the host program's API: the selection, the system variables and the lookups that
// hold them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.AutoCAD.Windows.Data
{
	public interface ILookup<T>
	{
		T this[string name] { get; }
	}

	/// <summary>
	/// Items by name; a name that it doesn't hold gives null.
	/// </summary>
	public class NameLookup<T> : ILookup<T> where T : class
	{
		readonly Dictionary<string, T> m_items = new Dictionary<string, T>();

		public T this[string name]
		{
			get
			{
				T item;
				m_items.TryGetValue(name, out item);
				return item;
			}
			set { m_items[name] = value; }
		}
	}

	public class SystemVariable
	{
		public SystemVariable(object value)
		{
			Value = value;
		}

		public object Value { get; set; }
	}

	public class CommandStack
	{
	}

	public class BindingCollections
	{
		public Selection Selection { get; } = new Selection();
	}

	/// <summary>
	/// An object of the drawing as the selection holds it: its type name and its named properties,
	/// whose values may themselves be such objects.
	/// </summary>
	public class SelectedObject : CustomTypeDescriptor
	{
		readonly string m_typeName;

		public SelectedObject(string typeName)
		{
			m_typeName = typeName;
		}

		public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

		public override string GetClassName()
		{
			return m_typeName;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return new PropertyDescriptorCollection(
				Properties.Select(p => (PropertyDescriptor)new ObjectProperty(p.Key, p.Value)).ToArray());
		}
	}

	/// <summary>
	/// One named property value: of one selected object, or the one that the whole selection holds.
	/// </summary>
	public class ObjectProperty : PropertyDescriptor
	{
		readonly object m_value;

		public ObjectProperty(string name, object value) : base(name, null)
		{
			m_value = value;
		}

		public object GetValue()
		{
			return m_value;
		}

		public override object GetValue(object component)
		{
			return m_value;
		}

		public override Type ComponentType { get { return typeof(SelectedObject); } }

		public override bool IsReadOnly { get { return true; } }

		public override Type PropertyType { get { return m_value == null ? typeof(object) : m_value.GetType(); } }

		public override bool CanResetValue(object component) { return false; }

		public override void ResetValue(object component) { }

		public override void SetValue(object component, object value) { throw new NotSupportedException(); }

		public override bool ShouldSerializeValue(object component) { return false; }
	}

	/// <summary>
	/// The selected objects, in the order they were selected.
	/// </summary>
	public class Selection : Collection<ICustomTypeDescriptor>
	{
		/// <summary>
		/// True when something is selected and every object's type is among types.
		/// </summary>
		public bool ContainsOnly(params string[] types)
		{
			return Count > 0 && this.All(o => types.Contains(o.GetClassName()));
		}

		public bool ContainsAny(params string[] types)
		{
			return this.Any(o => types.Contains(o.GetClassName()));
		}

		/// <summary>
		/// The properties whose value every selected object holds alike; a name that an object
		/// lacks, or whose values differ, is not among them.
		/// </summary>
		public ILookup<ObjectProperty> CommonProperties
		{
			get
			{
				NameLookup<ObjectProperty> common = new NameLookup<ObjectProperty>();
				if (Count == 0)
					return common;
				foreach (PropertyDescriptor property in this[0].GetProperties())
				{
					object value = property.GetValue(this[0]);
					if (this.All(o =>
					{
						PropertyDescriptor same = o.GetProperties()[property.Name];
						return same != null && Equals(same.GetValue(o), value);
					}))
						common[property.Name] = new ObjectProperty(property.Name, value);
				}
				return common;
			}
		}
	}
}
