/*
 * Code-behind for a map page of offices. On construction it builds a view model, binds it, wires
 * two handlers, then centers the map on a fixed starting point. When the view model raises
 * LoadComplete, its pins go onto the map and the map recenters on the device's location. When
 * OficinaSeleccionada changes, the map moves to that office. All three map moves use a two-mile
 * radius.
 */
using System;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Brinebex.CoopApp.ViewModel;
using Brinebex.CoopApp.Model;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Oficina : ContentPage
    {
        public Oficina()
        {
            InitializeComponent();

            // Load must follow InitializeComponent because it uses MapControl, which the XAML load
            // creates.
            Load();
        }

        void Load()
        {
            var Context = new OficinaViewModel();

            //Para q pueda encontrar las propiedades para sincronizar
            this.BindingContext = Context;

            Context.LoadComplete += (Sender, EventArguments) =>
            {
                foreach (Pin Punto in Context.Puntos)
                {
                    MapControl.Pins.Add(Punto);
                }

                // Centering on the device happens only after the pins are added, so the fixed
                // starting region shows until then.
                SetCenter();
            };


            //En caso de q cambie la seleccion de oficina
            Context.PropertyChanged += (S, e) =>
            {
                if (e.PropertyName == nameof(Context.OficinaSeleccionada))
                {
                    try
                    {
                        // Any exception here, such as a null selection, is swallowed and the map
                        // stays where it was.
                        var NewCenter = Context.OficinaSeleccionada;
                        MapControl.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(NewCenter.Latitud, NewCenter.Longitud), Distance.FromMiles(2)));
                    }
                    catch (Exception)
                    {
                    }
                }
            };


            //Fijar la ubicacion inicial en la República Dominicana para que el centro sea correcto
            MapControl.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(18.480272, -69.912693), Distance.FromMiles(2)));
        }

        /// <summary>
        /// Callers don't await this async void method; failures such as a denied location request
        /// are swallowed, leaving the previous region.
        /// </summary>
        async void SetCenter()
        {
            try
            {
                var Localizador = CrossGeolocator.Current;
                Plugin.Geolocator.Abstractions.Position Ubicacion = await Localizador.GetPositionAsync();

                // Copies latitude and longitude from the plugin's position type into the Maps
                // position type.
                Xamarin.Forms.Maps.Position Posicion = new Position(Ubicacion.Latitude, Ubicacion.Longitude);
                MapControl.MoveToRegion(MapSpan.FromCenterAndRadius(Posicion, Distance.FromMiles(2d)));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pops this page off the modal stack; the returned task isn't awaited.
        /// </summary>
        void GoToHomeClick(object sender, EventArgs e) => Navigation.PopModalAsync();
    }
}
