/*
 * View model that lets a bound view pick or take a photo through CamaraService.Instancia and
 * exposes the resulting MediaFile, its path and its file name. SeleccionarCommand and
 * CapturarCommand run the async methods, which set Foto, Path, NombreArchivo and then TieneFoto,
 * so FotoCapturada handlers already see the new path and name. Exceptions are caught and reported
 * only as a false result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Media.Abstractions;
using Brinebex.CoopApp.Service;

namespace Brinebex.CoopApp.ViewModel
{
	public class CamaraViewModel : BindableObject, INotifyPropertyChanged
	{
		/// <summary>
		/// Path lives in the BindableObject store with a null default, and its setter also raises
		/// this class's own PropertyChanged.
		/// </summary>
		public static readonly BindableProperty PathProperty = BindableProperty.Create<CamaraViewModel, string> (p => p.Path, null);

	    public String Path
		{
			get { return (String)GetValue (PathProperty); }
			set
			{
				SetValue (PathProperty, value);
				OnPropertyChanged("Path");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string PropertyName)
		{
			// Copying the delegate first keeps a handler removed between the check and the call
			// from causing a null invocation.
			var changed = PropertyChanged;
			if (changed != null)
			{
				changed(this, new PropertyChangedEventArgs(PropertyName));
			}
		}

        private MediaFile _Foto;
        public MediaFile Foto
        {
            get { return _Foto; }
            set
            {
                _Foto = value;
                OnPropertyChanged("Foto");
            }
        }

        private bool _TieneFoto;
        public bool TieneFoto
        {
            get { return _TieneFoto; }
            set
            {
                _TieneFoto = value;
                // FotoCapturada fires on every set to true, even when already true, and never on
                // false.
                if (_TieneFoto)
                {
                    EnFotoCapturada();
                }
                OnPropertyChanged("TieneFoto");
            }
        }
        public event EventHandler FotoCapturada;

        protected virtual void EnFotoCapturada()
        {
            if (FotoCapturada != null)
            {
                // Handlers get null instead of EventArgs, so they must not read the argument.
                FotoCapturada(this, null);
            }
        }
		
		private String _NombreArchivo;
		public String NombreArchivo
		{
			get { return _NombreArchivo; }

			set
			{				
				_NombreArchivo = value;
				OnPropertyChanged ("NombreArchivo");
			}
		}
		
		private Command _SeleccionarCommand;
		public Command SeleccionarCommand
		{
			get 
			{ 
    			// Built once and cached; the returned Task is discarded, so the bool result is not
    			// seen by the view.
    			return _SeleccionarCommand ?? 
					(_SeleccionarCommand = new Command 
							(async () => { await SeleccionarAsync ();} 
					));
			}
		}
        public async Task<bool> SeleccionarAsync()
        {
            int nErrores = 0;
            try
            {
                Foto = await CamaraService.Instancia.Seleccionar();

                if (Foto != null)
                {
                    Path = Foto.Path;
					// For "/sdcard/DCIM/img_01.jpg", NombreArchivo becomes "img_01.jpg".
					NombreArchivo = System.IO.Path.GetFileName(Path);
                    TieneFoto = true;
                }
                else
                {
                    // A null result clears TieneFoto but leaves Path and NombreArchivo at their
                    // previous values.
                    TieneFoto = false;
                }

            }
            catch (Exception)
            {
                // A failure after Foto was assigned leaves that new Foto in place.
                ++nErrores;
            }
            return nErrores == 0;
        }
		
		private Command _CapturarCommand;
		public Command CapturarCommand
		{
			get 
			{ 
				return _CapturarCommand ?? 
					(_CapturarCommand = new Command 
							(async () => { await CapturarAsync ();} 
					));
			}
		}

        public async Task<bool> CapturarAsync()
        {
            int nErrores = 0;
            try
            {
                // Same flow as SeleccionarAsync, using Capturar instead of Seleccionar.
                Foto = await CamaraService.Instancia.Capturar();

                if (Foto != null)
                {
                    Path = Foto.Path;
					NombreArchivo = System.IO.Path.GetFileName(Path);
                    TieneFoto = true;
                }
                else
                {
                    TieneFoto = false;
                }

            }
            catch (Exception)
            {
                ++nErrores;
            }
            return nErrores == 0;
        }
	}
}
