; Stand-in for peketo's normal AI (ai1)
