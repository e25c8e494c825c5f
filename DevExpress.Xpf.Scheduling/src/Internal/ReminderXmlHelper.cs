/*
 * Reads and writes a reminder list as XML: a "Reminders" collection of "Reminder" elements, each
 * with AlertTime and TimeBeforeStart attributes. LoadFromXml hands a new list to the collection
 * helper, which creates a collection loader. That loader builds each item through a per-item
 * persistence helper and ReminderXmlLoader, and adds it to the shared list. ToXml wraps each
 * reminder in a context element, whose string value is the XML written by the per-item helper.
 * When a time zone engine is supplied, AlertTime is converted out of operation time on write and
 * back into it on read. The zone is the appointment's own, or the default appointment zone when no
 * id is given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DevExpress.Utils.Serializing;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	static class ReminderXmlHelper {
		/// <summary>
		/// The helper holds this same list instance, so the items loaded by FromXml end up in the
		/// list that is returned.
		/// </summary>
		public static IList<ReminderItem> LoadFromXml(string xml, TimeZoneEngine timeZoneEngine, string timeZoneId) {
			var list = new List<ReminderItem>();
			var helper = new ReminderCollectionXmlPersistenceHelper(list, timeZoneEngine, timeZoneId);
			helper.FromXml(xml);
			return list;
		}
		public static string ToXml(IEnumerable<ReminderItem> value, TimeZoneEngine timeZoneEngine, string timeZoneId) {
			// ToList copies the sequence into a new list, so serialization works on a snapshot of
			// the input.
			var helper = new ReminderCollectionXmlPersistenceHelper(value.ToList(), timeZoneEngine, timeZoneId);
			return helper.ToXml();
		}
		class ReminderCollectionXmlPersistenceHelper : CollectionXmlPersistenceHelper {
			readonly List<ReminderItem> target;
			readonly TimeZoneEngine timeZoneEngine;
			readonly string appointmentTimeZoneId;
			/// <summary>
			/// The same list is passed to the base class and kept here, so it can be handed on to
			/// the loader that fills it.
			/// </summary>
			public ReminderCollectionXmlPersistenceHelper(List<ReminderItem> target, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
			: base(target) {
				this.target = target;
				this.timeZoneEngine = timeZoneEngine;
				this.appointmentTimeZoneId = appointmentTimeZoneId;
			}
			protected override string XmlCollectionName {
				get { return "Reminders"; }
			}
			protected override ObjectCollectionXmlLoader CreateObjectCollectionXmlLoader(XmlNode root) {
				return new ReminderCollectionXmlLoader(root, target, timeZoneEngine, appointmentTimeZoneId);
			}
			protected override IXmlContextItem CreateXmlContextItem(object obj) {
				// Each collection element is cast to ReminderItem; any other element type throws
				// InvalidCastException.
				return new ReminderContextElement((ReminderItem)obj, timeZoneEngine, appointmentTimeZoneId);
			}
		}
		class ReminderCollectionXmlLoader : ObjectCollectionXmlLoader {
			readonly List<ReminderItem> target;
			readonly TimeZoneEngine timeZoneEngine;
			readonly string appointmentTimeZoneId;
			public ReminderCollectionXmlLoader(XmlNode root, List<ReminderItem> target, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
			: base(root) {
				this.target = target;
				this.timeZoneEngine = timeZoneEngine;
				this.appointmentTimeZoneId = appointmentTimeZoneId;
			}
			protected override System.Collections.ICollection Collection {
				get { return target; }
			}
			protected override string XmlCollectionName {
				get { return "Reminders"; }
			}
			protected override object LoadObject(XmlNode root) {
				var item = new ReminderItem();
				var helper = new ReminderXmlPersistenceHelper(item, timeZoneEngine, appointmentTimeZoneId);
				// A fresh ReminderItem is filled from the node, and that same instance is
				// returned.
				return helper.FromXmlNode(root);
			}
			protected override void AddObjectToCollection(object obj) {
				target.Add((ReminderItem)obj);
			}
			/// <summary>
			/// Clearing empties the shared list, which is also the list LoadFromXml returns.
			/// </summary>
			protected override void ClearCollectionObjects() {
				target.Clear();
			}
		}
		class ReminderXmlPersistenceHelper : XmlPersistenceHelper {
			readonly ReminderItem reminder;
			readonly TimeZoneEngine timeZoneEngine;
			readonly string appointmentTimeZoneId;
			public ReminderXmlPersistenceHelper(ReminderItem reminder, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId) {
				this.reminder = reminder;
				this.timeZoneEngine = timeZoneEngine;
				this.appointmentTimeZoneId = appointmentTimeZoneId;
			}
			public override ObjectXmlLoader CreateObjectXmlLoader(XmlNode root) {
				return new ReminderXmlLoader(root, reminder, timeZoneEngine, appointmentTimeZoneId);
			}
			protected override IXmlContext GetXmlContext() {
				var result = new XmlContext("Reminder");
				var alertTime = reminder.AlertTime;
				// A null or empty appointmentTimeZoneId means the default appointment zone;
				// otherwise the named zone is used. ReminderXmlLoader applies the inverse
				// conversion, so a round trip with the same engine and id gives back the original
				// AlertTime. Without an engine, the value is written unchanged.
				if (timeZoneEngine != null) {
					if (string.IsNullOrEmpty(appointmentTimeZoneId))
						alertTime = timeZoneEngine.FromOperationTimeToDefaultAppointmentTimeZone(alertTime);
					else
						alertTime = timeZoneEngine.FromOperationTime(alertTime, appointmentTimeZoneId);
				}
				// The fallback values here, DateTime.MinValue and fifteen minutes, are the same
				// ones ReminderXmlLoader passes when reading, so writing and reading agree on
				// them.
				result.Attributes.Add(new DateTimeContextAttribute("AlertTime", alertTime, System.DateTime.MinValue));
				result.Attributes.Add(new TimeSpanContextAttribute("TimeBeforeStart", reminder.TimeBeforeStart, DateTimeHelper.FifteenMinutesSpan));
				return result;
			}
		}
		class ReminderXmlLoader : ObjectXmlLoader {
			readonly ReminderItem reminder;
			readonly TimeZoneEngine timeZoneEngine;
			readonly string appointmentTimeZoneId;
			public ReminderXmlLoader(XmlNode root, ReminderItem reminder, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId)
			: base(root) {
				this.reminder = reminder;
				this.timeZoneEngine = timeZoneEngine;
				this.appointmentTimeZoneId = appointmentTimeZoneId;
			}
			public override object ObjectFromXml() {
				// A missing AlertTime attribute reads as DateTime.MinValue, and that value still
				// goes through the time zone conversion below.
				var alertTime = ReadAttributeAsDateTime("AlertTime", System.DateTime.MinValue);
				if (timeZoneEngine != null) {
					if (string.IsNullOrEmpty(appointmentTimeZoneId))
						alertTime = timeZoneEngine.ToOperationTimeFromDefaultAppointmentTimeZone(alertTime);
					else
						alertTime = timeZoneEngine.ToOperationTime(alertTime, appointmentTimeZoneId);
				}
				reminder.TimeBeforeStart = ReadAttributeAsTimeSpan("TimeBeforeStart", DateTimeHelper.FifteenMinutesSpan);
				reminder.AlertTime = alertTime;
				return reminder;
			}
		}
		class ReminderContextElement : XmlContextItem {
			readonly ReminderItem reminder;
			readonly TimeZoneEngine timeZoneEngine;
			readonly string appointmentTimeZoneId;
			public ReminderContextElement(ReminderItem reminder, TimeZoneEngine timeZoneEngine, string appointmentTimeZoneId) : base("Reminder", reminder, null) {
				this.reminder = reminder;
				this.timeZoneEngine = timeZoneEngine;
				this.appointmentTimeZoneId = appointmentTimeZoneId;
			}
			public override string ValueToString() {
				// Each element's string value is a complete single-reminder XML, built by a new
				// per-item helper with the same zone settings.
				return new ReminderXmlPersistenceHelper(reminder, timeZoneEngine, appointmentTimeZoneId).ToXml();
			}
		}
	}
}
