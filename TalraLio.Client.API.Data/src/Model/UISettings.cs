/*
 * Entity for one saved window layout keyed by Id: position, size, a WindowSize choice, and flags
 * for always-on-top, maximized and mini mode.
 */
using AutoMapper;
using TalraLio.Client.API.Model;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Table("UISettings")]
    public class UISettings : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        [Column("WindowX")]
        public int WindowX { get; set; }

        [Column("WindowY")]
        public int WindowY { get; set; }

        [Column("AlwaysOnTop")]
        public bool AlwaysOnTop { get; set; }

        /// <summary>
        /// The WindowSize enum is stored as its underlying integer.
        /// </summary>
        [Column("WindowSize")]
        public WindowSize WindowSize { get; set; }

        /// <summary>
        /// Height and Width are doubles, unlike the integer WindowX and WindowY.
        /// </summary>
        [Column("Height")]
        public double Height { get; set; }

        [Column("Width")]
        public double Width { get; set; }

        [Column("Maximized")]
        public bool Maximized { get; set; }

        [Column("MiniMode")]
        public bool MiniMode { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }
    }
}
