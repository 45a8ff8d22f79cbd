/*
 * Internal grammar symbols in a parser group and a lexer group. Values count upward from
 * UInt16.MaxValue + 1, so no member shares a value with any char code.
 */
namespace LitJson {
    internal enum ParserToken {
        // Parser Stuff
        None = System.UInt16.MaxValue + 1,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        // Lexer Stuff
        End,
        Epsilon
    }
}
