/*
 * Validates and submits a password change. Every setter of the three text fields calls
 * ChangeCanExecute on GuardarCommand, which re-runs PuedeGuardar; that check both decides whether
 * saving is allowed and writes the message shown to the user. Guardar sends the new password to
 * the access service and, on success, updates the password held in Constants.Login, so later
 * checks compare against the new one.
 */
using System;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Service;
using Xamarin.Forms;

namespace Brinebex.CoopApp.ViewModel
{
	public class ContraseñaViewModel : NotifyProperty
    {
		private string _ContraseñaActual;
		public string ContraseñaActual 
		{ 
			get { return _ContraseñaActual; }
			set 
			{ 
				_ContraseñaActual = value;
				OnPropertyChanged("ContraseñaActual");
				GuardarCommand.ChangeCanExecute();
			}
		}

		private string _Contraseña;
		public string Contraseña 
		{ 
			get { return _Contraseña; }
			set 
			{ 
				_Contraseña = value;
				OnPropertyChanged("Contraseña");
				GuardarCommand.ChangeCanExecute();
			}
		}

		private string _ContraseñaRepetida;
		public string ContraseñaRepetida 
		{ 
			get { return _ContraseñaRepetida; }
			set 
			{ 
				_ContraseñaRepetida = value;
				OnPropertyChanged("ContraseñaRepetida");
				GuardarCommand.ChangeCanExecute();
			}
		}

		private string _Mensaje;
		public string Mensaje 
		{ 
			get { return _Mensaje; }
			set 
			{ 
				_Mensaje = value;
				OnPropertyChanged("Mensaje");
			}
		}

		private bool _Guardado;
		public bool Guardado 
		{ 
			get { return _Guardado; }
			set 
			{ 
				_Guardado = value;
				OnPropertyChanged("Guardado"); 
			}
		}

		private bool _ContraseñaActualCorrecta;
		public bool ContraseñaActualCorrecta
		{ 
			get { return _ContraseñaActualCorrecta; }
			set 
			{ 
				_ContraseñaActualCorrecta = value;
				OnPropertyChanged("ContraseñaActualCorrecta");
			}
		}

		private Command _GuardarCommand;

		public Command GuardarCommand 
		{ 
			get 
			{
				// Created on first read, since the property setters call ChangeCanExecute on it
				// and may run before anything else touches the command.
				if (_GuardarCommand == null) 
					_GuardarCommand = new Command (Guardar, PuedeGuardar);
				
				return _GuardarCommand; 
			}
		}

		public ContraseñaViewModel ()
		{
			Guardado = false;
		}

		/// <summary>
		/// Runs the checks in order, current password, length of the new one, difference from the
		/// current one, then match with the repetition, and each failure overwrites Mensaje, so the
		/// last failing check's text is shown. For example, a wrong current password together with
		/// a non-matching repetition shows the mismatch message. An empty field blocks saving
		/// without any message.
		/// </summary>
		private bool PuedeGuardar()
		{
			bool res = true;

			Mensaje = string.Empty;

			// Also records whether the typed current password matches the stored one, for the view
			// to bind to.
			if (!string.IsNullOrEmpty (ContraseñaActual)) 
			{
				if (ContraseñaActual != Constants.Login.Password) 
				{
					Mensaje = "Contraseña actual incorrecta";
					res = false;
					ContraseñaActualCorrecta = false;
				} 
				else
					ContraseñaActualCorrecta = true;
			} 
			else
				res = false;

			if (!string.IsNullOrEmpty (Contraseña)) 
			{
				if (Contraseña.Length < 4) 
				{
					Mensaje = "La contraseña no puede tener menos de 4 caracteres";
					res = false;
				}

				if (Contraseña == ContraseñaActual) 
				{
					Mensaje = "La nueva contraseña debe de ser diferente a la actual";
					res = false;					
				}
			} 
			else
				res = false;

			if (!string.IsNullOrEmpty (ContraseñaRepetida)) 
			{
				if (Contraseña != ContraseñaRepetida)
				{
					Mensaje = "Las contraseñas no son iguales";
					res = false;
				}
			}
			else
				res = false;
			
			return res;
		}

		private async void Guardar ()
		{
			// The loading dialog wraps the await so the user cannot interact while the service
			// call runs.
			Dialog.ShowLoading ();

			Guardado = await new SolicitudAccesoService(false).ChangePassword(Contraseña);

			if(!Guardado)
				Mensaje = "No se pudo efectuar el cambio, por favor inténtelo más tarde.";
			else
			{
				// Keeps the in-memory login in step, so a further change in the same session must
				// use the new password as the current one.
				Constants.Login.Password = Contraseña;
				Mensaje = "Contraseña cambiada";
			}

			Dialog.HideLoading ();
		}
	}
}
