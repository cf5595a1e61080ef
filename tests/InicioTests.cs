/*
 * Checks the app's first screens. It starts on Login, whose Acceder command becomes executable
 * only once both the user name and the password entries hold text. ControlsTemplate shows four
 * buttons in order, with one shared background colour and the four named font sizes.
 */
using System.Linq;
using Brinebex.CoopApp.View;
using CoopHost;
using Xamarin.Forms;
using Xunit;

namespace CoopApp.Tests
{
    public class InicioTests : PruebaApp
    {
        public InicioTests(ServidorFixture Fixture) : base(Fixture) { }

        [Fact]
        public void LaAppIniciaEnLoginConAccederDeshabilitadoHastaLlenarAmbosCampos()
        {
            IniciarApp();

            var Página = Assert.IsType<Login>(Plataforma.PáginaActual);
            var Acceder = Botón(Página, "Acceder");
            Assert.False(Acceder.Command.CanExecute(null));

            Entrada(Página, "Nombre de usuario").Text = "usuario";
            Assert.False(Acceder.Command.CanExecute(null));

            Entrada(Página, "Clave").Text = "clave";
            Assert.True(Acceder.Command.CanExecute(null));
        }

        [Fact]
        public void ControlsTemplateAbreConSusCuatroBotonesDeAdvertencia()
        {
            IniciarApp();
            Application.Current.MainPage = new ControlsTemplate();

            var Botones = Buscar<Button>(Plataforma.PáginaActual).ToList();
            Assert.Equal(new[] { "Micro", "Small", "Medium", "Large" }, Botones.Select(B => B.Text));
            Assert.All(Botones, B => Assert.Equal(Color.FromHex("#F0AD4E"), B.BackgroundColor));
            // Sizes are compared with Device.GetNamedSize for Button, so the expected values
            // follow whatever the platform maps each named size to rather than fixed numbers.
            Assert.Equal(new[] { NamedSize.Micro, NamedSize.Small, NamedSize.Medium, NamedSize.Large }.Select(T => Device.GetNamedSize(T, typeof(Button))),
                         Botones.Select(B => B.FontSize));
        }
    }
}
