using System;

namespace BelraTro
{
    /// <summary>
    /// App Type
    /// </summary>
    public enum AppType : int
    {
        /// <summary>
        /// SFA
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Sales Rep")]
        SFA = 10,
        /// <summary>
        /// DRIVER
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Driver")]
        RM = 9,
        /// <summary>
        /// DSD
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("DSD")]
        DSD = 3,
        /// <summary>
        /// LOADER
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Loader")]
        LOADER = 11,
        /// <summary>
        /// ADMIN
        /// </summary>
        [System.ComponentModel.DescriptionAttribute("Admin")]
        ADMIN = 5
    }
}
