/*
 * Declares the version-8 licensing contracts. ILicense activates a machine for a product, either
 * with activation keys or as a trial, and returns the result for each key plus a LicenseDto.
 * IKeyMaintenance adds or updates keys and lists new ones over HTTP with JSON. A V92 block adds
 * IDataCollector, which accepts a DataCollectionRequest and returns nothing. Every DataContract
 * pins its wire Name and XML namespace, so class names may change, but those strings and the
 * property names cannot change without breaking clients.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

using MELRERO.Licensing.Interfaces.V8;
using MELRERO.Licensing.Interfaces.V92;

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Outcome for one submitted activation key: the key string, its ErrorNumberDto and,
    /// optionally, its properties.
    /// </summary>
    [DataContract(Name = "ActivationKeyInfo", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class ActivationKeyInfoDto
    {
        private string _activationKey;
        [DataMember(IsRequired = true)]
        public string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        /// <summary>
        /// Starts as Unknown rather than NoError, so a result that is built but never assigned does
        /// not report success. The member is required, so a message without it fails to
        /// deserialize.
        /// </summary>
        private ErrorNumberDto _errorNumber = ErrorNumberDto.Unknown;
        [DataMember(IsRequired = true)]
        public ErrorNumberDto ErrorNumber
        {
            get { return _errorNumber; }
            set { _errorNumber = value; }
        }

        /// <summary>
        /// Optional member; when the element is absent it stays null, so readers must check it
        /// before use.
        /// </summary>
        private ActivationKeyPropertiesDto _activationKeyProperties;
        [DataMember]
        public ActivationKeyPropertiesDto Properties
        {
            get { return _activationKeyProperties; }
            set { _activationKeyProperties = value; }
        }
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Terms attached to an activation key. Expiry and seat count are required members, while the
    /// extended name/value pairs are optional and may be null.
    /// </summary>
    [DataContract(Name = "ActivationKeyProperties", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class ActivationKeyPropertiesDto
    {
        private DateTime _expiresOn;
        [DataMember(IsRequired = true)]
        public DateTime ExpiresOn
        {
            get { return _expiresOn; }
            set { _expiresOn = value; }
        }

        private ExtendedPropertyDto[] _extendedProperties;
        [DataMember]
        public ExtendedPropertyDto[] ExtendedProperties
        {
            get { return _extendedProperties; }
            set { _extendedProperties = value; }
        }

        private int _seatCount;
        [DataMember(IsRequired = true)]
        public int SeatCount
        {
            get { return _seatCount; }
            set { _seatCount = value; }
        }
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Reply to both ILicense operations. Both members are optional, so either the key array or the
    /// license may come back null.
    /// </summary>
    [DataContract(Name = "ActivateResp", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class ActivateResponse
    {
        private ActivationKeyInfoDto[] _activationKeys;
        [DataMember]
        public ActivationKeyInfoDto[] ActivationKeys
        {
            get { return _activationKeys; }
            set { _activationKeys = value; }
        }

        private LicenseDto _license;
        [DataMember]
        public LicenseDto License
        {
            get { return _license; }
            set { _license = value; }
        }
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Input to ActivateAsync. All three members are required, so a message missing any of them is
    /// rejected while it is deserialized.
    /// </summary>
    [DataContract(Name = "ActivateReq", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class ActivateRequest
    {
        private string[] _activaionKeys;
        [DataMember(IsRequired = true)]
        public string[] ActivationKeys
        {
            get { return _activaionKeys; }
            set { _activaionKeys = value; }
        }

        /// <summary>
        /// Resolves to the V8 MachineIdentificationDto, because types in the enclosing namespace
        /// take precedence over the imported V92 class of the same name.
        /// </summary>
        private MachineIdentificationDto _machine;
        [DataMember(IsRequired = true)]
        public MachineIdentificationDto Machine
        {
            get { return _machine; }
            set { _machine = value; }
        }

        private ProductDto _product;
        [DataMember(IsRequired = true)]
        public ProductDto Product
        {
            get { return _product; }
            set { _product = value; }
        }
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Identifies the product being activated. Name and Version are required, while Brand and
    /// ProductClass are optional, so a missing ProductClass reads as 0.
    /// </summary>
    [DataContract(Name = "Product", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class ProductDto
    {
        private string _brand;
        [DataMember]
        public string Brand
        {
            get { return _brand; }
            set { _brand = value; }
        }

        private string _name;
        [DataMember(IsRequired = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _productClass;
        [DataMember]
        public int ProductClass
        {
            get { return _productClass; }
            set { _productClass = value; }
        }

        private string _version;
        [DataMember(IsRequired = true)]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Same as ActivateRequest but without activation keys; used by ActivateTrialAsync.
    /// </summary>
    [DataContract(Name = "ActivateTrialReq", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class ActivateTrialRequest
    {
        private MachineIdentificationDto _machine;
        [DataMember(IsRequired = true)]
        public MachineIdentificationDto Machine
        {
            get { return _machine; }
            set { _machine = value; }
        }

        private ProductDto _product;
        [DataMember(IsRequired = true)]
        public ProductDto Product
        {
            get { return _product; }
            set { _product = value; }
        }
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Each operation returns a Task and may fail with a LicenseFault, which clients receive as a
    /// typed fault.
    /// </summary>
    [ServiceContract(Name = "License", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public interface ILicense
    {
        [FaultContract(typeof(LicenseFault))]
        [OperationContract]
        Task<ActivateResponse> ActivateAsync(ActivateRequest request);

        [FaultContract(typeof(LicenseFault))]
        [OperationContract]
        Task<ActivateResponse> ActivateTrialAsync(ActivateTrialRequest request);
    }
}

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// WebInvoke and WebGet take effect only on an endpoint that uses the web HTTP behavior.
    /// </summary>
    [ServiceContract(Name = "KeyMaintenance", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public interface IKeyMaintenance
    {
        /// <summary>
        /// Posted as JSON to /AddOrUpdate. With the default bare body style, the body is the
        /// KeyUpdateRequest object itself.
        /// </summary>
        [FaultContract(typeof(LicenseFault))]
        [WebInvoke(Method = "POST", UriTemplate = "/AddOrUpdate", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Task<KeyUpdateResponse> AddOrUpdateAsync(KeyUpdateRequest request);

        /// <summary>
        /// createdOnOrAfter comes from the query string and is converted to a DateTime. A value
        /// that cannot be parsed fails before the method runs.
        /// </summary>
        [FaultContract(typeof(LicenseFault))]
        [WebGet(UriTemplate = "/FindNew?createdOnOrAfter={createdOnOrAfter}", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Task<FindKeysResponse> FindNewAsync(DateTime createdOnOrAfter);
    }
}

namespace MELRERO.Licensing.Interfaces.V92
{
    /// <summary>
    /// Uses its own V92 XML namespace and declares no fault contract, so failures do not reach
    /// clients as LicenseFault.
    /// </summary>
    [ServiceContract(Name = "DataCollector", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public interface IDataCollector
    {
        /// <summary>
        /// A Task with no result, so the POST to Add returns no payload. MessageParameter gives the
        /// parameter the wire name Request.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Add", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Task AddAsync([MessageParameter(Name = "Request")] DataCollectionRequest request);
    }
}
