namespace MELRERO.PackagerSDK.Config {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.patchvendor.example/SchemaPatchDetailsConfig.xsd")]
    public enum PDCfgBoolType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        False,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        True,
    }
}
