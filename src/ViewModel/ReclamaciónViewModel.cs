/*
 * Shows the member's complaints paired with their replies and lets the member send new ones.
 * Cargar fetches complaints and replies. Resumen merges them into Model in id order and raises
 * ScrollTo with the newest entry. While any complaint has Estado 1, BuscarRespuestas polls for
 * replies. Enviar posts the text as a type-10 complaint, appends it locally with Estado 1 and
 * rebuilds the list; it starts polling unless BuscandoRespuestas shows a loop is already running.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.ViewModel
{
    public class ReclamaciónViewModel : ViewModelBase<Reclamación>
    {
        private ObservableCollection<Reclamación> _Reclamaciones;
        private ObservableCollection<ReclamaciónRespuesta> _Respuestas = new ObservableCollection<ReclamaciónRespuesta>();
        private ObservableCollection<ReclamaciónDetalle> _Model;
        private string _Texto;
        private string _Mensaje;
        private bool _PuedeEnviar;
        private bool _Lock;
        private bool BuscandoRespuestas;

        public delegate void ScrollToEventHandler(ReclamaciónDetalle Item);

        public ObservableCollection<Reclamación> Reclamaciones
        {
            get
            {
                return _Reclamaciones;
            }
            set
            {
                _Reclamaciones = value;
                OnPropertyChanged("Reclamaciones");
            }
        }

        public ObservableCollection<ReclamaciónRespuesta> Respuestas
        {
            get
            {
                return _Respuestas;
            }
            set
            {
                _Respuestas = value;
                OnPropertyChanged("Respuestas");
            }
        }

        public ObservableCollection<ReclamaciónDetalle> Model
        {
            get
            {
                return _Model;
            }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
            }
        }

        public string Texto
        {
            get
            {
                return _Texto;
            }
            set
            {
                _Texto = value;
                OnPropertyChanged("Texto");

                // Sending is enabled only for non-blank text of at most 500 characters while
                // connected, so a 501-character text disables it. Connectivity is read only when
                // Texto changes.
                if (!string.IsNullOrWhiteSpace(Texto)
                    && Texto.Length <= 500
                    && CrossConnectivity.Current.IsConnected)
                {
                    PuedeEnviar = true;
                }
                else
                {
                    PuedeEnviar = false;
                }
            }
        }

        public string Mensaje
        {
            get
            {
                return _Mensaje;
            }
            set
            {
                _Mensaje = value;
                OnPropertyChanged("Mensaje");
            }
        }

        public bool PuedeEnviar
        {
            get
            {
                return _PuedeEnviar;
            }
            set
            {
                _PuedeEnviar = value;
                OnPropertyChanged("PuedeEnviar");
            }
        }

        public ReclamaciónViewModel()
        {
            Cargar();
        }

        private async void Cargar()
        {
            Reclamaciones = await SearchCollection(Constants.ReclamacionesUrl);

            // Replies are fetched only when at least one complaint exists. Model is built only
            // when that fetch returns a collection, so a null reply list leaves Model unset.
            if (Reclamaciones != null && Reclamaciones.Any())
            {
                Respuestas = await new ReclamaciónRespuestaService(false).Search();
                if (Respuestas != null)
                {
                    Resumen();

                    // Estado 1 is the value Enviar gives new complaints and BuscarRespuestas
                    // replaces with 2 when a reply arrives; polling starts only if such a
                    // complaint is present.
                    if (Reclamaciones.Any(A => A.Estado == 1))
                    {
                        BuscarRespuestas();
                    }
                }
            }
        }

        private void Resumen()
        {
            if (Reclamaciones == null) return;
            List<ReclamaciónDetalle> Rt = new List<ReclamaciónDetalle>();
            var Todos = Reclamaciones.OrderBy(O => O.ReclamaciónId);

            foreach (var Item in Todos)
            {
                ReclamaciónDetalle D = new ReclamaciónDetalle()
                {
                    Solicitud = Item
                };

                if (Respuestas != null && Respuestas.Count > 0)
                {
                    // DefaultIfEmpty(null) makes the lookup give null when a complaint has no
                    // reply; if several replies match, the first in Respuestas wins.
                    D.Respuesta = Respuestas.Where(W => W.ReclamaciónId == Item.ReclamaciónId).DefaultIfEmpty(null).FirstOrDefault();
                }

                Rt.Add(D);
            }

            Model = new ObservableCollection<ReclamaciónDetalle>(Rt);

            // Every caller reaches this point with at least one complaint listed, so First has an
            // item; the highest id is taken as the newest entry.
            ReclamaciónDetalle UltimoItem = Model.OrderByDescending(O => O.Solicitud.ReclamaciónId).First();
            OnScrollTo(UltimoItem);
        }

        public async void Enviar()
        {
            if (PuedeEnviar)
            {
                // The 10 sent here matches the TipoReclamación given to the local copy below.
                object[] Parameters = new object[]
                {
                    10,
                    Texto
                };

                var Result = await Execute(Constants.CrearReclamacionesUrl, Parameters);

                try
                {
                    // Result must be numeric to serve as the new id, so "57" becomes ReclamaciónId
                    // 57; anything else shows Constants.ExceptionMessageAsync.
                    if (Result != null && Functions.IsNumeric(Result))
                    {
                        Reclamación NewItem = new Reclamación()
                        {
                            ReclamaciónId = Convert.ToInt64(Result),
                            CódigoSocio = 0,
                            Descripción = Texto,
                            Estado = 1,
                            Fecha = DateTime.Now,
                            TipoReclamación = 10
                        };

                        // Clearing Texto runs its setter, which turns PuedeEnviar off until new
                        // text is entered.
                        Texto = string.Empty;
                        if (Reclamaciones == null) Reclamaciones = new ObservableCollection<Reclamación>();
                        Reclamaciones.Add(NewItem);
                        Resumen();

                        // BuscandoRespuestas stays true while a loop runs, so a new loop starts
                        // here only when none is active, for example after all earlier complaints
                        // were answered.
                        if (!BuscandoRespuestas)
                        {
                            BuscarRespuestas();
                        }
                    }
                    else
                    {
                        Mensaje = Constants.ExceptionMessageAsync;
                    }
                }
                catch (Exception E)
                {
                    Mensaje = E.Message;
                }
            }
        }

        public event ScrollToEventHandler ScrollTo;
        private void OnScrollTo(ReclamaciónDetalle Item)
        {
            // Copying the delegate keeps a subscriber removed mid-call from leaving a null to
            // invoke.
            var Handler = ScrollTo;

            if (Handler != null)
            {
                Handler(Item);
            }
        }

        /// <summary>
        /// Every 5 seconds fetches all replies, adds the ones with unseen ids to the listed
        /// complaints, and marks those as answered (Estado 2); it stops once no complaint is open.
        /// </summary>
        private async void BuscarRespuestas()
        {
            BuscandoRespuestas = true;

            while (true)
            {
                await Task.Delay(5000);

                // _Lock is held across the awaited fetch, so a loop that reaches this point while
                // another fetch is pending skips its turn instead of fetching twice.
                if (!_Lock)
                {
                    _Lock = true;

                    ObservableCollection<ReclamaciónRespuesta> ReclamaciónRespuestas = await new ReclamaciónRespuestaService(false).Search();

                    _Lock = false;

                    if (ReclamaciónRespuestas != null)
                    {
                        if (ReclamaciónRespuestas.Any())
                        {
                            // New replies are those whose id is not yet in Respuestas and whose
                            // complaint is in the list; replies to unlisted complaints are
                            // ignored.
                            var Nuevas = ReclamaciónRespuestas.Where(r => !Respuestas.Select(R => R.ReclamaciónRespuestaId).Contains(r.ReclamaciónRespuestaId) && Reclamaciones.Any(F => F.ReclamaciónId == r.ReclamaciónId));
                            if (Nuevas.Any())
                            {
                                foreach (var Item in Nuevas)
                                {
                                    Reclamación ReclamaciónEncontrada = Reclamaciones.FirstOrDefault(F => F.ReclamaciónId == Item.ReclamaciónId);
                                    // A match always exists here because Nuevas keeps only replies
                                    // with a listed complaint. Resumen runs once per new reply, so
                                    // the view scrolls once per reply.
                                    ReclamaciónEncontrada.Estado = 2;
                                    Respuestas.Add(Item);
                                    Resumen();
                                }
                            }

                            // Example: complaints 3 (Estado 1) and 5 (Estado 2), plus a fetched
                            // unseen reply for 3; complaint 3 becomes 2, no Estado 1 remains, and
                            // the loop ends. This check runs only after a non-empty fetch, so a
                            // null or empty result keeps polling.
                            if (!Reclamaciones.Any(A => A.Estado == 1))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Cleared so that the next Enviar can start a new loop.
            BuscandoRespuestas = false;
        }
    }
}
