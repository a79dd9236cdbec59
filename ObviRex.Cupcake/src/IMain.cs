/*
 * Single-method contract exposing closeLogin to any code holding an IMain.
 */
namespace ObviRex.Cupcake {
    public interface IMain {
        void closeLogin();

    }
}
