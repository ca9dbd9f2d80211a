/*
 * Plain data holder pairing an integer value with its text; Id stays Guid.Empty until assigned.
 */
using System;

using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.CommsFramework;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class DTCParamData
    {
        public Guid Id = Guid.Empty;

        public int Value;

        public TextData Text = new TextData();
    }
}
