// Stand-in for the hidden string table that src/Python/StAnSubStruct.cs calls.
// The real table hides texts behind numbers; this stand-in decodes nothing and holds no text:
// it gives back the number it is asked for, written as text. The same number stands for the
// same hidden text, so joins and splits on one hidden separator still pair up.
namespace FuokOEiJqcO6HPSs76vw.jeJ4i7ON243ech1asS9d
{
    public static class etiZndONNUO8l2hfD7RO
    {
        public static string rn6ONJMKcJ7(int id)
        {
            return id.ToString();
        }
    }
}
