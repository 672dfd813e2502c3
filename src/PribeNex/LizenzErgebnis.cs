/*
 * The answer of the licence check handed to LizenzDialogForm: the mode, the end of a time-limited
 * licence where the server names one, and a reason where the server could not be asked.
 */
using System;

namespace PribeNex
{
    public class LizenzErgebnis
    {
        public LizenzDialogModus DialogModus { get; set; }
        public DateTime? GueltigBis { get; set; }
        public string Grund { get; set; }
    }
}
