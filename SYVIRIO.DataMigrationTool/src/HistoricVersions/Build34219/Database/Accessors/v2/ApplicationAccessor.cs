/*
 * Entity row for one imported application, keyed by ApplicationId alone; InstanceName holds the
 * sccmId argument as an ordinary column. The full constructor copies its arguments into columns
 * and turns the optional import status into a nullable int. The parameterless constructor only
 * runs UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using MELRERO.Core;
using SYVIRIO.Controllers.ApplicationManagement;
using SYVIRIO.Controllers.DatabaseSchema.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors.v2
{
   public sealed class ApplicationAccessor : SharedStorageAccessor
   {
      public ApplicationAccessor()
      {
         this.UpdateCommonMetaData();
      }

      public ApplicationAccessor(Guid id, string sccmId, string importedVersion, string intuneImportedVersion, string contentFolder, bool updateInPlace, string owner, ImportStatus? status)
      {
         // Only contentFolder goes through Argument.NotNull; sccmId, owner and both version
         // strings are stored as given, null included.
         Argument.NotNull(contentFolder, "contentFolder");

         InstanceName = sccmId;
         Owner = owner;
         // A null status stays null. Otherwise the enum's underlying number is stored, so
         // renumbering ImportStatus members changes how existing rows read back.
         Status = status == null ? (int?) null : (int) status;
         ImportedVersion = importedVersion;
         IntuneImportedVersion = intuneImportedVersion;
         ContentFolder = contentFolder;
         ApplicationId = id;
         UpdateInPlace = updateInPlace;
         this.UpdateCommonMetaData();
      }

      /// <summary>
      /// This is the sole key. Unlike the alert event row, InstanceName is not part of it.
      /// </summary>
      [Key]
      [Column(Order = 1)]
      public Guid ApplicationId { get; set; }

      [Column(Order = 3)]
      public string ContentFolder { get; set; }

      [Column(Order = 4)]
      [MaxLength(64)]
      public string ImportedVersion { get; set; }

      [Column(Order = 10)]
      [MaxLength(64)]
      public string IntuneImportedVersion { get; set; }

      [Column(Order = 11)]
      [MaxLength(256)]
      public string Owner { get; set; }

      [Column(Order = 12)]
      public int? Status { get; set; }

      [Column(Order = 9)]
      public bool UpdateInPlace { get; set; }

      [Column(Order = 0)]
      [MaxLength(64)]
      public override string InstanceName { get; set; }

      [Column(Order = 5)]
      public override DateTime LastModifiedAt { get; set; }

      [Column(Order = 6)]
      [MaxLength(256)]
      public override string LastModifiedByMachine { get; set; }

      [Column(Order = 7)]
      [MaxLength(256)]
      public override string LastModifiedByUser { get; set; }

      [Column(Order = 8)]
      public override Guid Revision { get; set; }
   }
}
