/*
 * Holds a BasicComponent and a ModelGroupCtl together as public fields, both set by the
 * constructor.
 */
using BelraDor;
using UnityEngine;

namespace OfferQuote
{
    public class OfferSchemeData
    {
        public BasicComponent bc;
        public ModelGroupCtl root;

        public OfferSchemeData(BasicComponent _bc,ModelGroupCtl _root)
        {
            bc = _bc;
            root = _root;
        }
    }
}
