/*
 * Wraps an OEM name string marked Required; the empty constructor lets serializers create the
 * object before they set the name.
 */
using System.ComponentModel.DataAnnotations;

namespace Syrora.Dashboard.BackendForFrontend.FittingSoftware.V1.Models.DTOs
{
    public class OemFSWDto
    {
        public OemFSWDto() { }
        public OemFSWDto(string oemName)
        {
            OemName = oemName;
        }

        [Required]
        public string OemName { get; set; }
    }
}
