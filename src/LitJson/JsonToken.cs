/*
 * Public token kinds: none, object and array bounds, property names, numeric kinds, string,
 * boolean and null.
 */
namespace LitJson {
    public enum JsonToken {
        None,

        ObjectStart,
        PropertyName,
        ObjectEnd,

        ArrayStart,
        ArrayEnd,

        Int,
        Long,
        Double,

        String,

        Boolean,
        Null,

        Float
    }
}
