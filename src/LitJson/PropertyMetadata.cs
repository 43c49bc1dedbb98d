/*
 * Internal record that pairs a reflected MemberInfo with an IsField flag and a System.Type, all
 * held in public mutable fields.
 */
namespace LitJson
{
    internal struct PropertyMetadata
    {
        public System.Reflection.MemberInfo Info;
        public bool              IsField;

        public System.Type       Type;
    }
}
