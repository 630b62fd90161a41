/*
 * Internal contract, visible only inside this assembly, for a dated rule with an approval flag and
 * its latest request. Only EndDate is nullable.
 */
using System;
using Newtonsoft.Json;

namespace Symeza.Entities.Interfaces
{
    interface IRule
    {
        DateTime StartDate { get; set; }
        DateTime? EndDate { get; set; }
        bool IsApproved { get; set; }
        Request LastRequest { get; set; }
    }
}
