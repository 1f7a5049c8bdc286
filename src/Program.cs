using System;
using System.Windows.Forms;
using PsgBase;

namespace Backend
{
    public static class Program
    {
        /// <summary>Opens the ViewGrid of the editor class whose PsgCommand is the first argument.</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            foreach (Type type in typeof(Program).Assembly.GetTypes())
            {
                if (type.IsDefined(typeof(EditorClassAttribute), false) && type.IsDefined(typeof(ViewGridAttribute), false))
                {
                    Context context = new Context();
                    ((Base)Activator.CreateInstance(type)).PsgContext(context);
                    if (context.PsgCommand == args[0])
                    {
                        Application.Run(new ViewGrid(type));
                    }
                }
            }
        }
    }
}
