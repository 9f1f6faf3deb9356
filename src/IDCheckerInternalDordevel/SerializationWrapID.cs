/*
 * Serializable wrapper around one string field, oid.
 */
namespace IDCheckerInternalDordevel {
    [System.Serializable]
    public class SerializationWrapID {

        public string oid;
    }
}
