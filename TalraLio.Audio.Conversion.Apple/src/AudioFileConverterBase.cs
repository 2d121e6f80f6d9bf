using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalraLio.Audio.Conversion.Apple
{
	/// <summary>
	/// The converter list is filled once per instance by reflection over this assembly.
	/// </summary>
	public abstract class AudioFileConverterBase : IFileConverter
	{
		protected List<IAudioConverter> _audioConverters;

		public AudioFileConverterBase()
		{
			// Every concrete IAudioConverter in the assembly is created here, so each one needs a
			// public parameterless constructor.
			this._audioConverters = LoadInterfaceInstancesFromDll<IAudioConverter>();
		}

        public abstract bool ConvertFile(string inputAudioFile, string PCMFileName);

        public abstract bool CanConvertFile(string inputAudioFile);

		/// <summary>
		/// The check is an exact, case-sensitive match against any loaded converter's format list;
		/// with no converters it is false.
		/// </summary>
		protected bool IsFormatSupported(string formatId)
		{
			bool supported = false;

			foreach (IAudioConverter converter in this._audioConverters)
			{
				if (Array.Exists<string>(converter.GetSupportedFormats(), (x) => { return x == formatId; }))
				{
					supported = true;
					break;
				}
			}

			return supported;
		}

		/// <summary>
		/// Iterates over all classes in the current DLL and loads classes that implement interface T.
		/// These classes are then instantiated and added to an instance list which is returned to the caller.
		/// </summary>
		protected virtual List<T> LoadInterfaceInstancesFromDll<T>() where T : class
		{
			List<T> targetInstances = new List<T>();

			// GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
			// loaded.
			Type[] allTypes = Assembly.GetExecutingAssembly().GetTypes();

			foreach (Type type in allTypes)
			{
				if (type.IsClass && !type.IsAbstract)
				{
					var interfaces = new List<Type>();
					interfaces.AddRange(type.GetInterfaces());

					// Only types that implement T directly or through inheritance are
					// instantiated, and abstract types are skipped.
					if (interfaces.Contains(typeof(T)))
					{
						var x = Activator.CreateInstance(type);

						if (x is T)
						{
							T t = (x as T);
							targetInstances.Add(t);
						}
					}
				}
			}

			return targetInstances;
		}
	}
}
