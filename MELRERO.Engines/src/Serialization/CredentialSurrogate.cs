using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using MELRERO.Core.Security;
using Credential_ = MELRERO.Core.Security.Credential;


namespace MELRERO.Engines.Serialization
{
    /// <summary>
    /// Handles serialization of <see cref="Credential"/> objects.
    /// </summary>
    public sealed class CredentialSurrogate : IDataContractSurrogate
    {
        private readonly ICryptoTransform _cryptoTransform;


        internal CredentialSurrogate(ICryptoTransform cryptoTransform)
        {
            // The same transform serves both directions: GetObjectToSerialize encrypts with it and
            // GetDeserializedObject decrypts with it, so it must match the instance used on the
            // other side. Null is not checked here and only fails on first use.
            _cryptoTransform = cryptoTransform;
        }


        /// <summary>
        /// Returns a custom data object to be serialized in the exchange document (instead
        /// of the original object).
        /// </summary>
        /// <param name="clrType">The CLR type of the object to be serialized.</param>
        /// <param name="dataContractType">The data contract type that was generated for the
        /// CLR type.</param>
        /// <returns>
        /// The data to be serialized in the place of the original object, or
        /// <see langword="null"/> to stop serialization.
        /// </returns>
        public object GetCustomDataToExport(Type clrType, Type dataContractType)
        {
            // No custom export data is added, so generated schemas carry no extra annotations.
            return null;
        }


        /// <summary>
        /// Returns a custom data object to be serialized in the exchange document (instead
        /// of the original object).
        /// </summary>
        /// <param name="memberInfo">Contains information about the runtime member that is
        /// being generated as the data contract member.</param>
        /// <param name="dataContractType">The data contract type that was generated for the
        /// CLR type.</param>
        /// <returns>
        /// The data to be serialized in the place of the original object, or
        /// <see langword="null"/> to stop serialization.
        /// </returns>
        public object GetCustomDataToExport(MemberInfo memberInfo, Type dataContractType)
        {
            return null;
        }


        /// <summary>
        /// Returns the data contract type to use for the type.
        /// </summary>
        /// <param name="type">The type of the object to serialize or deserialize.</param>
        /// <returns>
        /// The data contract type that is being used in serialization or deserialization.
        /// </returns>
        public Type GetDataContractType(Type type)
        {
            // Telling the serializer that the core credential is written as this serializable form
            // makes it call GetObjectToSerialize and GetDeserializedObject for that type; all
            // other types pass through unchanged.
            if (type == typeof(Credential_))
            {
                return typeof(Credential);
            }
            return type;
        }


        /// <summary>
        /// Returns the deserialized object, replacing it with another object if necessary.
        /// </summary>
        /// <param name="obj">The deserialized object.</param>
        /// <param name="targetType">The type that the object will be converted to.</param>
        /// <returns>
        /// Returns the deserialized object, with its type changed to the data contract type
        /// (if it is different).
        /// </returns>
        public object GetDeserializedObject(object obj, Type targetType)
        {
            Credential credential = obj as Credential;
            // Both checks are needed: a serializable Credential requested as itself is returned as
            // read, and only a request for the core type gets the password decrypted and the
            // object rebuilt.
            if (credential != null && targetType == typeof(Credential_))
            {
                // Decryption happens here during reading, so a wrong transform or altered bytes
                // surface as a failure in the deserialization call.
                SecureData password = SecureData.FromEncryptedByteArray(credential.EncryptedPassword, _cryptoTransform);
                return new Credential_(credential.UserName, password);
            }
            return obj;
        }


        /// <summary>
        /// Gets the collection of custom data objects to include in the contract document.
        /// </summary>
        /// <param name="customDataTypes">The collection of custom data objects to
        /// include in the contract document.</param>
        public void GetKnownCustomDataTypes(Collection<Type> customDataTypes)
        {
        }


        /// <summary>
        /// Gets an object to be serialized in place of the given object.
        /// </summary>
        /// <param name="obj">The object that will be serialized or deserialized.</param>
        /// <param name="targetType">The type that the object will be converted to.</param>
        /// <returns>
        /// <para>Returns the object to serialize instead of the given object.  That
        /// object could be the original object, or it could be a replacement object. If the
        /// object cannot be serialized, <see langword="null"/> can be
        /// returned.</para>
        /// </returns>
        public object GetObjectToSerialize(object obj, Type targetType)
        {
            Credential_ credential = obj as Credential_;
            // The cast to object forces a reference comparison, so an overloaded equality operator
            // on the core type is not invoked.
            if ((object)credential != null)
            {
                // The replacement carries the password only in encrypted form; every other object
                // is serialized as given.
                return new Credential(credential, _cryptoTransform);
            }
            return obj;
        }


        /// <summary>
        /// Retrieves the type that should be referenced in the imported file.
        /// </summary>
        /// <param name="typeName">The type name.</param>
        /// <param name="typeNamespace">The type namespace.</param>
        /// <param name="customData">The custom data.</param>
        /// <returns>
        /// An instance of type <see cref="Type"/> that is mapped to the custom data, or
        /// <see langword="null"/> when no type is mapped.
        /// </returns>
        public Type GetReferencedTypeOnImport(string typeName, string typeNamespace,
            object customData)
        {
            // Returning null leaves type mapping on import to the default behaviour.
            return null;
        }


        /// <summary>
        /// Allows the type declaration for a given data contract to be modified before the
        /// code is compiled.
        /// </summary>
        /// <param name="typeDeclaration">The automatically generated type declaration,
        /// before the code has been compiled.</param>
        /// <param name="compileUnit">The compile unit in which the data contract resides.
        /// Other types in the unit are available for inspection.</param>
        /// <returns>
        /// A <see cref="CodeTypeDeclaration"/> that represents the type declaration.
        /// </returns>
        public CodeTypeDeclaration ProcessImportedType(CodeTypeDeclaration typeDeclaration,
            CodeCompileUnit compileUnit)
        {
            // Generated code is left as the importer produced it.
            return typeDeclaration;
        }
    }
}
