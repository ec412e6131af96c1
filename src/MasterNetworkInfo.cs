/*
 * Serializable holder for relay server entries; the list starts empty rather than null, so it can
 * be iterated without a null check.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
      




namespace Tallowmere2 {
    [Serializable]
    public class MasterNetworkInfo {



        // ----------------------------------------------------------------------
        //  Public Members
        // ----------------------------------------------------------------------
        public List<RelayServerStruct>  relayServerStructs = new List<RelayServerStruct>();
    }
}
