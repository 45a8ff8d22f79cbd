using System.Collections;
using System.Collections.Specialized;

namespace LitJson {
    /// <summary>
    /// A JSON value that also acts as a list for arrays and an ordered dictionary for objects.
    /// </summary>
    public interface IJsonWrapper : IList, IOrderedDictionary {
        /// <summary>
        /// Only the check matching GetJsonType is true.
        /// </summary>
        bool IsArray   { get; }
        bool IsBoolean { get; }
        bool IsDouble  { get; }
        bool IsFloat   { get; }
        bool IsInt     { get; }
        bool IsLong    { get; }
        bool IsObject  { get; }
        bool IsString  { get; }

        bool    GetBoolean ();
        double  GetDouble  ();
        float   GetFloat   ();
        int     GetInt     ();
        /// <summary>
        /// The Get and Set methods each read or write one JSON kind.
        /// </summary>
        JsonType GetJsonType ();
        long    GetLong    ();
        string  GetString  ();

        void SetBoolean (bool val);
        void SetDouble  (double val);
        void SetFloat   (float val);
        void SetInt     (int val);
        void SetJsonType (JsonType type);
        void SetLong    (long val);
        void SetString  (string val);

        string ToJson ();
        void   ToJson (JsonWriter writer);
    }
}
