/*
 * Entity row for one alert event, keyed jointly by its instance name and its alert id. The public
 * constructor turns typed values into columns: it stores the event GUID as text and the details
 * object in serialized form, then calls UpdateCommonMetaData as its last step.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SYVIRIO.Controllers.Alerts;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2
{
   public sealed class AlertEventAccessor : SharedStorageAccessor
   {
      internal AlertEventAccessor()
      {
         this.UpdateCommonMetaData();
      }

      public AlertEventAccessor(Guid eventId, AlertId alertId, DateTime? triggeredAt, DateTime? notifiedAt, AlertEventDetails details)
      {
         // Guid.ToString() yields the 36-character hyphenated form, which exactly fills
         // MaxLength(36) on InstanceName.
         InstanceName = eventId.ToString();
         Id = alertId;
         TriggeredAt = triggeredAt;
         NotifiedAt = notifiedAt;
         Details = AccessorUtilities.Serialize(details);
         this.UpdateCommonMetaData();
      }

      [Column(Order = 8)]
      public string Details { get; set; }

      [Key]
      [Column(Order = 1)]
      public AlertId Id { get; set; }

      [Column(Order = 3)]
      public DateTime? NotifiedAt { get; set; }

      [Column(Order = 2)]
      public DateTime? TriggeredAt { get; set; }

      /// <summary>
      /// With two [Key] properties, Column Order sets the key order: InstanceName (0) comes first,
      /// then Id (1).
      /// </summary>
      [Key]
      [Column(Order = 0)]
      [MaxLength(36)]
      public override string InstanceName { get; set; }

      [Column(Order = 4)]
      public override DateTime LastModifiedAt { get; set; }

      [Column(Order = 5)]
      [MaxLength(256)]
      public override string LastModifiedByMachine { get; set; }

      [Column(Order = 6)]
      [MaxLength(256)]
      public override string LastModifiedByUser { get; set; }

      [Column(Order = 7)]
      public override Guid Revision { get; set; }
   }
}
