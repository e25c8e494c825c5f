// Stand-in for DevExpress.Utils.Serializing's XML persistence and the scheduler model's XML forms of recurrence
// rules, pattern references and resource id lists (DevExpress, outside code that no registry serves), written from
// 014's callers. An object is written as one element whose attributes hold its values (invariant text, dates in
// round-trip form) and whose child elements hold nested objects; loaders read them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Xml;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Utils.Serializing {
	/// <summary>
	/// Objects are written here as one XML element with attributes for their values and child
	/// elements for nested objects, and loaders read them back. Ids get an Id attribute beside a
	/// Type attribute, and dates use round-trip form, so this stub's text need not match the
	/// library's own: the library's ResourceId elements keep the id in a Value attribute.
	/// </summary>
	public interface IXmlContextItem {
		string Name { get; }
		/// <summary>The attribute's text, or for a nested element its XML.</summary>
		string ValueToString();
	}
	public class XmlContextItem : IXmlContextItem {
		public XmlContextItem(string name, object value, object defaultValue) { Name = name; Value = value; DefaultValue = defaultValue; }
		public string Name { get; }
		public object Value { get; }
		public object DefaultValue { get; }
		public virtual string ValueToString() { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
	}
	public class DateTimeContextAttribute : XmlContextItem {
		public DateTimeContextAttribute(string name, DateTime value, DateTime defaultValue) : base(name, value, defaultValue) { }
		public override string ValueToString() { return ((DateTime)Value).ToString("o", CultureInfo.InvariantCulture); }
	}
	public class TimeSpanContextAttribute : XmlContextItem {
		public TimeSpanContextAttribute(string name, TimeSpan value, TimeSpan defaultValue) : base(name, value, defaultValue) { }
		public override string ValueToString() { return ((TimeSpan)Value).ToString("c", CultureInfo.InvariantCulture); }
	}
	public interface IXmlContext {
		string ElementName { get; }
		IList<IXmlContextItem> Attributes { get; }
		IList<IXmlContextItem> Elements { get; }
	}
	public class XmlContext : IXmlContext {
		public XmlContext(string elementName) { ElementName = elementName; }
		public string ElementName { get; }
		public IList<IXmlContextItem> Attributes { get; } = new List<IXmlContextItem>();
		public IList<IXmlContextItem> Elements { get; } = new List<IXmlContextItem>();
	}

	public abstract class XmlPersistenceHelper {
		protected abstract IXmlContext GetXmlContext();
		public abstract ObjectXmlLoader CreateObjectXmlLoader(XmlNode root);
		/// <summary>The object as one element: attributes that differ from their defaults, then nested elements.</summary>
		public virtual string ToXml() {
			IXmlContext context = GetXmlContext();
			StringBuilder result = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
			using(XmlWriter writer = XmlWriter.Create(result, settings)) {
				writer.WriteStartElement(context.ElementName);
				foreach(IXmlContextItem attribute in context.Attributes)
					if(!(attribute is XmlContextItem item) || !Equals(item.Value, item.DefaultValue))
						writer.WriteAttributeString(attribute.Name, attribute.ValueToString());
				foreach(IXmlContextItem element in context.Elements)
					writer.WriteRaw(element.ValueToString());
				writer.WriteEndElement();
			}
			return result.ToString();
		}
		/// <summary>Reads the object back from XML; no XML leaves it as it is.</summary>
		public object FromXml(string xml) {
			if(string.IsNullOrWhiteSpace(xml)) return null;
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			return FromXmlNode(document.DocumentElement);
		}
		public object FromXmlNode(XmlNode root) { return CreateObjectXmlLoader(root).ObjectFromXml(); }
	}

	public abstract class ObjectXmlLoader {
		protected ObjectXmlLoader(XmlNode root) { Root = root; }
		protected XmlNode Root { get; }
		public abstract object ObjectFromXml();
		protected string ReadAttributeAsString(string name, string defaultValue) {
			XmlAttribute attribute = Root?.Attributes?[name];
			return attribute == null ? defaultValue : attribute.Value;
		}
		protected DateTime ReadAttributeAsDateTime(string name, DateTime defaultValue) {
			string text = ReadAttributeAsString(name, null);
			return text == null ? defaultValue : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		protected TimeSpan ReadAttributeAsTimeSpan(string name, TimeSpan defaultValue) {
			string text = ReadAttributeAsString(name, null);
			return text == null ? defaultValue : TimeSpan.Parse(text, CultureInfo.InvariantCulture);
		}
		protected int ReadAttributeAsInt(string name, int defaultValue) {
			string text = ReadAttributeAsString(name, null);
			return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
		}
		protected bool ReadAttributeAsBoolean(string name, bool defaultValue) {
			string text = ReadAttributeAsString(name, null);
			return text == null ? defaultValue : bool.Parse(text);
		}
		protected T ReadAttributeAsEnum<T>(string name, T defaultValue) where T : struct {
			string text = ReadAttributeAsString(name, null);
			return text == null ? defaultValue : (T)Enum.Parse(typeof(T), text);
		}
	}

	/// <summary>A collection as an element named XmlCollectionName holding one element per item.</summary>
	public abstract class CollectionXmlPersistenceHelper : XmlPersistenceHelper {
		readonly ICollection collection;
		protected CollectionXmlPersistenceHelper(ICollection collection) { this.collection = collection; }
		protected abstract string XmlCollectionName { get; }
		protected abstract ObjectCollectionXmlLoader CreateObjectCollectionXmlLoader(XmlNode root);
		protected abstract IXmlContextItem CreateXmlContextItem(object obj);
		protected override IXmlContext GetXmlContext() {
			XmlContext context = new XmlContext(XmlCollectionName);
			foreach(object item in collection)
				context.Elements.Add(CreateXmlContextItem(item));
			return context;
		}
		public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) { return CreateObjectCollectionXmlLoader(root); }
	}
	public abstract class ObjectCollectionXmlLoader : ObjectXmlLoader {
		protected ObjectCollectionXmlLoader(XmlNode root) : base(root) { }
		protected abstract ICollection Collection { get; }
		protected abstract string XmlCollectionName { get; }
		protected abstract object LoadObject(XmlNode root);
		protected abstract void AddObjectToCollection(object obj);
		protected abstract void ClearCollectionObjects();
		/// <summary>Empties the collection and fills it with the items of the collection element.</summary>
		public override object ObjectFromXml() {
			ClearCollectionObjects();
			if(Root != null && Root.Name == XmlCollectionName)
				foreach(XmlNode child in Root.ChildNodes)
					if(child.NodeType == XmlNodeType.Element)
						AddObjectToCollection(LoadObject(child));
			return Collection;
		}
	}
}

namespace DevExpress.XtraScheduler.Xml {
	/// <summary>An occurrence's link to its pattern: the pattern's recurrence id and the occurrence's index.</summary>
	public class PatternReference {
		public PatternReference(object id, int recurrenceIndex) { Id = id; RecurrenceIndex = recurrenceIndex; }
		public object Id { get; }
		public int RecurrenceIndex { get; }
	}
	public class ResourceIdCollection : Collection<object> {
		public void AddRange(ICollection ids) { foreach(object id in ids) Add(id); }
	}

	static class IdXml {
		/// <summary>Ids are written with their type, so an int, a Guid or a string comes back as the same type.</summary>
		internal static void Write(IXmlContext context, object id) {
			if(id == null) return;
			context.Attributes.Add(new XmlContextItem("Type", id.GetType().FullName, null));
			context.Attributes.Add(new XmlContextItem("Id", id is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : id.ToString(), null));
		}
		internal static object Read(XmlNode node) {
			string text = node.Attributes?["Id"]?.Value;
			string typeName = node.Attributes?["Type"]?.Value;
			if(text == null) return null;
			Type type = typeName == null ? null : Type.GetType(typeName);
			if(type == null || type == typeof(string)) return text;
			if(type == typeof(Guid)) return Guid.Parse(text);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}

	public class PatternReferenceXmlPersistenceHelper : XmlPersistenceHelper {
		readonly PatternReference reference;
		public PatternReferenceXmlPersistenceHelper(PatternReference reference) { this.reference = reference; }
		protected override IXmlContext GetXmlContext() {
			XmlContext context = new XmlContext("PatternReference");
			IdXml.Write(context, reference.Id);
			context.Attributes.Add(new XmlContextItem("RecurrenceIndex", reference.RecurrenceIndex, null));
			return context;
		}
		public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) { return new Loader(root); }
		public static PatternReference ObjectFromXml(string xml) {
			return (PatternReference)new PatternReferenceXmlPersistenceHelper(null).FromXml(xml);
		}
		class Loader : ObjectXmlLoader {
			public Loader(XmlNode root) : base(root) { }
			public override object ObjectFromXml() { return new PatternReference(IdXml.Read(Root), ReadAttributeAsInt("RecurrenceIndex", -1)); }
		}
	}

	/// <summary>A rule's values as attributes; its dates stay in the rule's own time (its appointment's zone).</summary>
	public class RecurrenceInfoXmlPersistenceHelper : XmlPersistenceHelper {
		readonly IRecurrenceInfo info;
		readonly DateTimeSavingMode dateTimeSavingMode;
		public RecurrenceInfoXmlPersistenceHelper(IRecurrenceInfo info, DateTimeSavingMode dateTimeSavingMode) {
			this.info = info;
			this.dateTimeSavingMode = dateTimeSavingMode;
		}
		protected override IXmlContext GetXmlContext() {
			XmlContext context = new XmlContext("RecurrenceInfo");
			IdXml.Write(context, info.Id);
			context.Attributes.Add(new XmlContextItem("RecurrenceType", info.Type, null));
			context.Attributes.Add(new DateTimeContextAttribute("Start", info.Start, DateTime.MinValue));
			context.Attributes.Add(new DateTimeContextAttribute("End", info.End, DateTime.MinValue));
			context.Attributes.Add(new TimeSpanContextAttribute("Duration", info.Duration, TimeSpan.Zero));
			context.Attributes.Add(new XmlContextItem("Range", info.Range, null));
			context.Attributes.Add(new XmlContextItem("AllDay", info.AllDay, false));
			context.Attributes.Add(new XmlContextItem("Periodicity", info.Periodicity, 1));
			context.Attributes.Add(new XmlContextItem("OccurrenceCount", info.OccurrenceCount, null));
			context.Attributes.Add(new XmlContextItem("WeekDays", (int)info.WeekDays, null));
			context.Attributes.Add(new XmlContextItem("WeekOfMonth", info.WeekOfMonth, null));
			context.Attributes.Add(new XmlContextItem("DayNumber", info.DayNumber, null));
			context.Attributes.Add(new XmlContextItem("Month", info.Month, null));
			context.Attributes.Add(new XmlContextItem("FirstDayOfWeek", info.FirstDayOfWeek, null));
			return context;
		}
		public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) { return new Loader(root); }
		/// <summary>The rule written by ToXml, given the time zone of the appointment it belongs to.</summary>
		public static RecurrenceInfo ObjectFromXml(string xml, TimeZoneEngine timeZoneEngine, string timeZoneId, DateTimeSavingMode dateTimeSavingMode) {
			RecurrenceInfo result = (RecurrenceInfo)new RecurrenceInfoXmlPersistenceHelper(null, dateTimeSavingMode).FromXml(xml);
			if(result != null) {
				((IInternalRecurrenceInfo)result).SetTimeZoneId(timeZoneId);
				((IInternalRecurrenceInfo)result).TimeZoneEngine = timeZoneEngine;
			}
			return result;
		}
		class Loader : ObjectXmlLoader {
			public Loader(XmlNode root) : base(root) { }
			public override object ObjectFromXml() {
				object id = IdXml.Read(Root);
				RecurrenceInfo result = id == null ? new RecurrenceInfo() : new RecurrenceInfo(id);
				result.Type = ReadAttributeAsEnum("RecurrenceType", RecurrenceType.Daily);
				result.Start = ReadAttributeAsDateTime("Start", DateTime.MinValue);
				result.End = ReadAttributeAsDateTime("End", DateTime.MinValue);
				result.Duration = ReadAttributeAsTimeSpan("Duration", TimeSpan.Zero);
				result.Range = ReadAttributeAsEnum("Range", RecurrenceRange.NoEndDate);
				result.AllDay = ReadAttributeAsBoolean("AllDay", false);
				result.Periodicity = ReadAttributeAsInt("Periodicity", 1);
				result.OccurrenceCount = ReadAttributeAsInt("OccurrenceCount", 1);
				result.WeekDays = (WeekDays)ReadAttributeAsInt("WeekDays", (int)WeekDays.Monday);
				result.WeekOfMonth = ReadAttributeAsEnum("WeekOfMonth", WeekOfMonth.None);
				result.DayNumber = ReadAttributeAsInt("DayNumber", 1);
				result.Month = ReadAttributeAsInt("Month", 1);
				result.FirstDayOfWeek = ReadAttributeAsEnum("FirstDayOfWeek", DayOfWeek.Sunday);
				return result;
			}
		}
	}

	public class AppointmentResourceIdCollectionXmlPersistenceHelper : CollectionXmlPersistenceHelper {
		readonly ResourceIdCollection ids;
		public AppointmentResourceIdCollectionXmlPersistenceHelper(ResourceIdCollection ids) : base(ids) { this.ids = ids; }
		protected override string XmlCollectionName { get { return "ResourceIds"; } }
		protected override IXmlContextItem CreateXmlContextItem(object obj) { return new IdElement(obj); }
		protected override ObjectCollectionXmlLoader CreateObjectCollectionXmlLoader(XmlNode root) { return new Loader(root, ids); }
		/// <summary>Fills target with the ids written by ToXml.</summary>
		public static void ObjectFromXml(ResourceIdCollection target, string xml) {
			new AppointmentResourceIdCollectionXmlPersistenceHelper(target).FromXml(xml);
		}
		class IdElement : XmlContextItem {
			public IdElement(object id) : base("ResourceId", id, null) { }
			public override string ValueToString() {
				XmlContext context = new XmlContext("ResourceId");
				IdXml.Write(context, Value);
				return new ContextWriter(context).ToXml();
			}
		}
		class ContextWriter : XmlPersistenceHelper {
			readonly IXmlContext context;
			public ContextWriter(IXmlContext context) { this.context = context; }
			protected override IXmlContext GetXmlContext() { return context; }
			public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) { throw new NotSupportedException(); }
		}
		class Loader : ObjectCollectionXmlLoader {
			readonly ResourceIdCollection target;
			public Loader(XmlNode root, ResourceIdCollection target) : base(root) { this.target = target; }
			protected override ICollection Collection { get { return target; } }
			protected override string XmlCollectionName { get { return "ResourceIds"; } }
			protected override object LoadObject(XmlNode root) { return IdXml.Read(root); }
			protected override void AddObjectToCollection(object obj) { if(obj != null) target.Add(obj); }
			protected override void ClearCollectionObjects() { target.Clear(); }
		}
	}
}
