/*
 * Lists seven fantasy characters, numbered from zero in declaration order.
 */
namespace calsalia.com.client.Pages;

public enum FantasyCharacter {
    Rock,
    Poo,
    Shark,
    Dummy,
    Robot,
    Monkey,
    Vampire
}
