using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ServicoBaixaAutomaticaDeObrigacoes.Tests
{
    /// <summary>
    /// Inicia o stand-in de stubs/ServidoresSimulados no endereço do App.config dos testes.
    /// </summary>
    public sealed class ServidoresSimulados : IDisposable
    {
        private readonly Process _processo;

        public string PastaArquivos { get; } = Path.Combine(Path.GetTempPath(), "recebidos-" + Guid.NewGuid().ToString("N"));

        public ServidoresSimulados()
        {
            string raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(raiz, "stubs")))
            {
                raiz = Path.GetDirectoryName(raiz);
            }
            string dll = Directory.GetFiles(Path.Combine(raiz, "stubs", "ServidoresSimulados", "bin"), "ServidoresSimulados.dll", SearchOption.AllDirectories)[0];
            _processo = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:5081 --Plataforma:PastaArquivos=\"{PastaArquivos}\"")
            {
                UseShellExecute = false
            });
            for (int tentativa = 0; tentativa < 100; tentativa++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", 5081))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("O stand-in não respondeu.");
        }

        public void Dispose()
        {
            _processo.Kill();
            _processo.WaitForExit();
        }
    }
}
