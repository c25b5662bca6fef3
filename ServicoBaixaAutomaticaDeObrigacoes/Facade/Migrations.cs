/*
 * Internal class with only an empty constructor; it holds no state and does nothing.
 */
namespace ServicoBaixaAutomaticaDeObrigacoes.Facade
{
  internal class Migrations
  {
    public Migrations()
    {
    }
  }
}
