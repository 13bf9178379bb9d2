/*
 * Plays short sound effects through one shared SoundPool. Initialize must run first, and
 * App.Initialize calls it. It loads each raw resource and keeps the sample id it returns. Play
 * then stops each stream started earlier. Unless App.MusicOff is set, it starts the requested
 * sample once at full volume and records the stream id so the next Stop can halt it. As a result
 * only one effect sounds at a time.
 */
using Android.Content;
using Android.Media;
using TresPistasAndroid;

namespace Helpers
{
    public class SoundHelper
    {
        public enum Sounds
        {
            Aceptar, Cancelar, Seleccionar, Logro, Error, Completado, Alerta, Intro
        }

        private static SoundPool sounds;
        static int Aceptar;
        static int AceptarStream;
        static int Cancelar;
        static int CancelarStream;
        static int Seleccionar;
        static int SeleccionarStream;
        static int Logro;
        static int LogroStream;
        static int Error;
        static int ErrorStream;
        static int Completado;
        static int CompletadoStream;
        static int Alerta;
        static int AlertaStream;

        public static void Initialize(Context ctx)
        {
            // Allows up to 11 streams at once on the music audio stream, so effects follow the
            // media volume.
            sounds = new SoundPool(11, Stream.Music, 0);
            // Load returns a sample id at once while decoding continues in the background; a Play
            // issued before decoding ends may produce no sound.
            Aceptar =sounds.Load(ctx, Resource.Raw.aceptado, 1);            
            Cancelar=sounds.Load(ctx, Resource.Raw.cancelar, 1);
            Logro =    sounds.Load(ctx, Resource.Raw.correcto, 1);
            Error =    sounds.Load(ctx, Resource.Raw.error, 1);
            Alerta=    sounds.Load(ctx, Resource.Raw.alerta, 1);
            Completado=sounds.Load(ctx, Resource.Raw.completado, 1);
            Seleccionar=sounds.Load(ctx, Resource.Raw.seleccionado, 1);
        }

        /// <summary>
        /// Each effect keeps its own sample id and last stream id; replaying an effect overwrites
        /// its stream id after Stop has halted the old stream.
        /// </summary>
        public static void Play(Sounds Sound, bool StopBG = false)
        {
            Stop();
            // MusicOff only prevents a new sound from starting; the Stop call above still runs, so
            // muting also cuts any effect still playing.
            if(!App.MusicOff)
            switch (Sound)
            {
                case Sounds.Aceptar:
                    // Arguments are left and right volume 1, priority 0, no looping and normal
                    // rate 1; the stream id returned is 0 if the pool could not start the sound.
                    AceptarStream = sounds.Play(Aceptar, 1, 1, 0, 0, 1);
                    break;
                case Sounds.Cancelar:
                    CancelarStream = sounds.Play(Cancelar, 1, 1, 0, 0, 1);
                    break;
                case Sounds.Logro:
                    LogroStream = sounds.Play(Logro, 1, 1, 0, 0, 1);
                    break;
                case Sounds.Error:
                    ErrorStream = sounds.Play(Error, 1, 1, 0, 0, 1);
                    break;
                case Sounds.Alerta:
                    AlertaStream = sounds.Play(Alerta, 1, 1, 0, 0, 1);
                    break;
                case Sounds.Completado:
                    CompletadoStream = sounds.Play(Completado, 1, 1, 0, 0, 1);
                    break;
                case Sounds.Seleccionar:
                    SeleccionarStream = sounds.Play(Seleccionar, 1, 1, 0, 0, 1);
                    break;
            }
        }

        internal static void Stop()
        {
            // Stream ids are positive, so 0 means that effect never played or failed to start;
            // stopping a stream that has already ended has no effect.
            if (AceptarStream > 0) sounds.Stop(AceptarStream);
            if (CancelarStream > 0) sounds.Stop(CancelarStream);
            if (LogroStream > 0) sounds.Stop(LogroStream);
            if (ErrorStream > 0) sounds.Stop(ErrorStream);
            if (AlertaStream > 0) sounds.Stop(AlertaStream);
            if (CompletadoStream > 0) sounds.Stop(CompletadoStream);
            if (SeleccionarStream > 0) sounds.Stop(SeleccionarStream);
        }

    }

}
