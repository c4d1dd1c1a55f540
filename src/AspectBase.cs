    /// <summary>
    /// Base for observable data objects: each instance records itself with StateChangeManager when
    /// constructed and pushes property changes to observers through NotifyProperty.
    /// </summary>
    public class AspectBase : NetDataBase
    {

		public AspectBase()
		{
			StateChangeManager.Instance.RecordSubject (this);
		}

		protected void NotifyProperty(string propName, object propVal){
			StateChangeManager.Instance.Notify(this, propName, propVal);
		}

		public override void SerializerNetData (Protocols.VersionProto info)
		{
		}
    }
