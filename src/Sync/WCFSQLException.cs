using System;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using System.ComponentModel;

namespace IS.DaldeNia.UI.Exam.Sync
{
    [Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "WCFSQLException", Namespace = "http://Microsoft.ServiceModel.Samples")]
    public class WCFSQLException : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string WCFSQLErrorField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember]
        public string WCFSQLError
        {
            get
            {
                return this.WCFSQLErrorField;
            }
            set
            {
                if ((object.ReferenceEquals(this.WCFSQLErrorField, value) != true))
                {
                    this.WCFSQLErrorField = value;
                    this.RaisePropertyChanged("WCFSQLError");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
