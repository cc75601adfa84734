/*
 * Empty DataGridTextColumn subclass that adds no members or behaviour of its own.
 */
using System.Windows.Controls;

namespace talreDex.Base
{
    public class MyDGTextColumn : DataGridTextColumn
    {
    }
}
