/*
 * Public kinds a JSON value can have: None, object, array, string, several numeric kinds and
 * boolean.
 */
namespace LitJson
{
    public enum JsonType
    {
        None,
        
        Object,
        Array,
        String,      
        Int,
        Long,
        Double,
        Boolean,
        Float
    }
}
