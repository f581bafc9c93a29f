/*
 * Custom attribute holding one read-only string passed to its constructor.
 */
using System;

namespace calsalia.com.client
{
    public class SymbolAttribute : Attribute
    {
        public string Value { get; }

        public SymbolAttribute(string value)
        {
            this.Value = value;
        }
    }
}
