/*
 * A serializable tree node that pairs a code and a name with a list of nested child nodes of the
 * same type.
 */
using System.Collections.Generic;

namespace Address
{
    [System.Serializable]
    public class AddressClass
    {
        public string code;
        public string name;

        public List<AddressClass> children;
    }
}
