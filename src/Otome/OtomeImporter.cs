/*
 * Base class for importable objects. Each instance registers with ImporterInstanceMgr for a
 * numeric ID and unregisters when finalized; Export and Import hand the object to ImporterImpl,
 * which reflects on the derived type's marked fields.
 */
namespace Otome
{
	public class OtomeImporter
	{
		bool Dirty = false;
        int instanceID;
		public OtomeImporter()
		{
            // The base constructor runs first, so the ID is set before any derived constructor
            // body runs.
            ImporterInstanceMgr.RegisterIntance( this );
        }
		
		~OtomeImporter()
		{
            ImporterInstanceMgr.UnregisterInstance( this );
        }
		
        public int GetInstanceID()
        {
            return instanceID;
        }

        public void SetInstanceID( int id )
        {
            instanceID = id;
        }

		public void OtomeSetDirty(bool dirty = true)
		{
			Dirty = dirty;
		}
		
		public bool IsDirty()
		{
			return Dirty;
		}

		public virtual string Export(string overrideName=null)
		{
			return Otome.Import.ImporterImpl.Export(this, overrideName);
		}

		public virtual bool Import(CSVReader reader)
		{
			return Otome.Import.ImporterImpl.Import(reader, this);
		}
	}
}
