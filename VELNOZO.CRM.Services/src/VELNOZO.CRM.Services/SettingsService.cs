/*
 * Persists one UserSettingDto as XML inside isolated storage. The constructor creates the
 * VELNOZO.CRM folder when the existence check fails. Save serializes into that folder, replacing
 * any earlier file, and Read deserializes it back. Read returns null when the file is missing.
 */
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Services
{
    public class SettingsService : ISettingsService
    {
        private const string StorageFile = "drmgcrm.xml";
        /// <summary>
        /// The store is isolated per user, domain and assembly, using Url evidence for both domain
        /// and assembly, so other identities get separate files.
        /// </summary>
        private readonly IsolatedStorageFile isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.Domain | IsolatedStorageScope.Assembly | IsolatedStorageScope.User, typeof(System.Security.Policy.Url), typeof(System.Security.Policy.Url));
        /// <summary>
        /// Only exposed through DefaultFileLocation; Save and Read never touch this folder.
        /// </summary>
        private readonly string fileLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

        public SettingsService()
        {
            this.InitilizeStorage();
        }

        public string DefaultFileLocation
        {
            get { return this.fileLocation; }
        }

        private void InitilizeStorage()
        {
            if (!this.IsFileAlreadyThere())
            {
                this.isoStore.CreateDirectory("VELNOZO.CRM");
            }
        }

        private string GetStorageFile()
        {
            return Path.Combine("VELNOZO.CRM", StorageFile);
        }

        private bool IsFileAlreadyThere()
        {
            // GetFileNames treats its argument as a search pattern, so the ordinal comparison
            // keeps only a name that matches StorageFile exactly.
            return !string.IsNullOrEmpty(isoStore.GetFileNames(StorageFile).ToList().Where(file => string.CompareOrdinal(file, StorageFile) == 0).FirstOrDefault());
        }

        public void Save(UserSettingDto settings)
        {
            // FileMode.Create truncates an existing file, so a shorter document leaves no trailing
            // XML from the earlier one.
            using (var isoStream = new IsolatedStorageFileStream(this.GetStorageFile(), FileMode.Create, this.isoStore))
            {
                var serializer = new XmlSerializer(typeof(UserSettingDto));
                serializer.Serialize(isoStream, settings);
            }
        }

        public UserSettingDto Read()
        {
            // Checking first turns a missing file into a null result rather than an exception from
            // opening it with FileMode.Open.
            if (this.isoStore.GetFileNames(this.GetStorageFile()).Length == 0)
            {
                return null;
            }
            using (var isoStream = new IsolatedStorageFileStream(this.GetStorageFile(), FileMode.Open, this.isoStore))
            {
                var serializer = new XmlSerializer(typeof(UserSettingDto));
                object obj = serializer.Deserialize(isoStream);
                if (obj != null)
                {
                    // The as cast yields null if the root object is not a UserSettingDto.
                    return obj as UserSettingDto;
                }
            }

            return null;
        }
    }
}
