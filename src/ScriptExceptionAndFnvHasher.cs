/*
 * Holds an exception type that carries a script error message, and a 32-bit FNV-1a hash over a
 * string's chars.
 */
using System;

internal class ScriptException : Exception {
    public ScriptException(string message) : base(message) {
    }
}

internal sealed class FnvHasher {
    internal static uint ComputeHash(string text) {
        // Null text skips the loop and hashes to 0.
        uint hash = 0u;
        if (text != null) {
            hash = 2166136261u;
            for (int i = 0; i < text.Length; i++) {
                // XORs each UTF-16 char in before multiplying by the FNV prime, and the product
                // wraps modulo 2^32 in the default unchecked context.
                hash = (text[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}
